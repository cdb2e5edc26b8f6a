namespace NIDAQmx
{
    /// <summary>
    /// The measuring mode of a counter channel, stored as the ushort "counterMode" parameter.
    /// </summary>
    enum NDCounterPwmMode
    {
        PWM
    }
}
