/*
 * Holds the task list as a plain list, with no lookup of its own.
 */
using System.Collections.Generic;

namespace NorriLix
{
    public class TaskConfig
    {
        public List<TaskData> tasks = new List<TaskData>();
    }
}
