/*
 * Contract for a cloud save backend. It stores save JSON along with the total played time,
 * retrieves or clears that data, exposes the cached copy, and reports each result through retrieve
 * and store events.
 */
using System;

namespace Pelsara.Framework.CloudSaving
{
	public interface ICloudSavingProvider
	{
		event Action<CloudOperationResult> OnRetrieveDataEvent;

		event Action<CloudOperationResult> OnStoreDataEvent;

		void StoreData(string saveDataJson, TimeSpan totalPlayedTime);

		void RetrieveData();

		void ClearData();

		string CachedData { get; }

		void ToggleAllowDataOverwriting(bool allowOverwrite);
	}
}
