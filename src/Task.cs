/*
 * Internal enumeration of task kinds, numbered from zero in declared order.
 */
namespace Agilent.N5530S 
{
    internal enum Task
    {
        InitSA,
        InitPM,
        InitVsa,
        MakeMeas,
        CalSA,
        CalPM,
        ZeroPM,
        CalSys,
        CopyFiles,
        Quit,
        /// <summary>
        /// NoTask is last, so it takes the value ten.
        /// </summary>
        NoTask
    };
}
