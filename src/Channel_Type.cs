/*
 * Channel kinds; their implicit values 0, 1 and 2 are compared with each packet's channelType
 * parameter.
 */
namespace NIDAQmx
{
    enum Channel_Type
    {
        DIO,
        ANALOG,
        COUNTER
    }
}
