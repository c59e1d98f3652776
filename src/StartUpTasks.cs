/*
 * Program calls runStartUpTasks once, after the database version check; this class holds a
 * DataProvider.
 */
namespace FIXCap
{
    class StartUpTasks
    {
        DataProvider dp = new DataProvider();

        internal void runStartUpTasks()
        {
        }
    }
}
