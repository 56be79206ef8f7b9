/*
 * Contract for disposable objects that are given a Canvas and paint during a Windows Forms paint
 * event.
 */
using System;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Interfaces
{
	public interface IRenderer:IDisposable
	{
		void Render (PaintEventArgs e);
		void SetCanvas (Canvas.Canvas canvas);
	}
}
