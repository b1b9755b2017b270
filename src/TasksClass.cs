namespace QuadeRio
{
    /// <summary>
    /// A task item row (named by AddTaskItemDelegate).
    /// </summary>
    public class TasksClass
    {
    }
}
