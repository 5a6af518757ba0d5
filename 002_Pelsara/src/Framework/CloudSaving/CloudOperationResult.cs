/*
 * Lists the outcomes that a cloud save or load operation can report, from success through each
 * specific failure.
 */
namespace Pelsara.Framework.CloudSaving
{
	public enum CloudOperationResult
	{
		None,

		Success,

		RequestStatusFailed,
		RequestBinaryDataFailed,
		NoExistingCloudData,
		NotAuthenticated,
		BusyGetingData,
		BusySendingData,
		NoActiveSaveGameMetaData,
		CommitFailed,
		NeedCheckCloudDataFirst,
		NotAllowedToOverwrite,

		NoGameActivitiesService,
	}
}
