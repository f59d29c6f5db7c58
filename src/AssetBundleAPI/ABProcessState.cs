/*
 * Declares seven process states: four download milestones, caching start and completion, and an
 * error state.
 */
namespace ZalreLia.AssetBundleAPI
{
    public enum ABProcessState
    {
        DOWNLOAD_START, DOWNLOAD_COMPLETE_FILE, DOWNLOAD_COMPLETE_ALL, DOWNLOAD_COMPLETE_PRIORITY,
        CACHING_START, CACHING_COMPLETE, ERROR
    }
}
