/*
 * Task lifecycle states, starting with Init at the value zero.
 */
using System;

namespace MultiThread
{
    public enum TaskState
    {
        Init,
        Running,
        Done,       // OK
        Cancelled,
        Error       // Exception Error
    }
}
