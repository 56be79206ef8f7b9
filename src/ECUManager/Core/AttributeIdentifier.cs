namespace com.Lorvabex.ECUManager.Core
{
    /// <summary>
    /// Identifiers the current attribute type.
    /// </summary>
    public enum AttributeIdentifier
    {
        /// <summary>A data byte</summary>
        Data,
        /// <summary>A protected byte</summary>
        IsProtected
    }
}
