/*
 * Value type that groups three long sync values with response flags for the start and finish
 * modules.
 */
namespace DP900Library
{
    public struct structSyncResult
    {
        public long MasterTimeHold02;
        public long MasterTimeHold03;
        public long SyncDiff;
        public bool StartModuleResponded;
        public bool FinishModuleResponded;
    }
}
