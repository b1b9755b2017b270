namespace QuadeRio
{
    /// <summary>
    /// A calendar item row (named by AddCalendarItemDelegate).
    /// </summary>
    public class CalendarClass
    {
    }
}
