using System;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
	/// <summary>
	/// Types of event that can trigger a changed event on a <see cref="com.Lorvabex.DataLogViewer.SwfUI.Models.Range"/>.
	/// </summary>
	public enum RangeChangeEventType
	{
		/// <summary>Changes only to the <see cref="com.Lorvabex.DataLogViewer.SwfUI.Models.Range.Span"/> property.</summary>
		Span,
		/// <summary>Changes only to the <see cref="com.Lorvabex.DataLogViewer.SwfUI.Models.Range.Min"/> or <see cref="com.Lorvabex.DataLogViewer.SwfUI.Models.Range.Max"/> properties.</summary>
		Value,
		/// <summary>Changes to both the span and the value properties.</summary>
		Both
	}
}
