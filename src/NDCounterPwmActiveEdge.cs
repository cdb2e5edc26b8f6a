namespace NIDAQmx
{
    /// <summary>
    /// The edge a counter channel counts on, stored as the ushort "activeEdge" parameter.
    /// </summary>
    enum NDCounterPwmActiveEdge
    {
        Rising,
        Falling
    }
}
