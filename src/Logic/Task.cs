/*
 * Wraps a callback with an argument fixed at construction. Go calls it with that argument and the
 * call-time arguments, which is an empty array when none are passed.
 */
namespace Logic
{
    /// <summary>
    /// 回调任务：函数加上创建时绑定的参数，执行时再传入参数表
    /// </summary>
    public class Task
    {
        public delegate void taskFunc(object para, object[] list);

        taskFunc func;
        object para;

        /// <summary>
        /// The bound argument is null.
        /// </summary>
        public Task(taskFunc func)
            : this(func, null)
        {
        }

        public Task(taskFunc func, object para)
        {
            this.func = func;
            this.para = para;
        }

        public void Go(params object[] list)
        {
            func(para, list);
        }
    }
}
