namespace NIDAQmx
{
    /// <summary>
    /// The timing source of a counter channel, stored as the ushort "timingSource" parameter;
    /// None comes first so that it is 0.
    /// </summary>
    enum NDCounterTimingSource
    {
        None,
        OneKhzTimingSource,
        AI_Aging
    }
}
