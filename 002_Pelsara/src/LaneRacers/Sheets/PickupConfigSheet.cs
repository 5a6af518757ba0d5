/*
 * Gives access to the pickup tuning asset through a lazily loaded Instance. Unlike the keyed
 * sheets, it has no dictionary, indexer or static getters.
 */
using System;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Sheets;
using UnityEngine;

namespace Pelsara.LaneRacers.Sheets
{
	[Serializable]
	[CreateAssetMenu(menuName = "Sheets/PickupConfigSheet", fileName = "PickupConfigSheet")]
	public class PickupConfigSheet : Sheet<PickupConfigRecord>
	{
		[SerializeField]
		private bool overrideWorksheetName;
		[SerializeField]
		[HideIf("overrideWorksheetName", false)]
		private string worksheetName;
		
		private static PickupConfigSheet instance;

		
		/// <summary>
		/// Shares its document address with PerksSheet and reads the "PickupConfig" worksheet
		/// unless overridden.
		/// </summary>
		public override string DocumentUrl { get { return "https://docs.google.com/spreadsheets/d/GAMEPLAY_SPREADSHEET_ID/"; } }
		public override string WorksheetName { get { return this.overrideWorksheetName ? this.worksheetName : "PickupConfig"; } }
		public override bool IsTransposed { get { return false; } }
		
		/// <summary>
		/// If the "PickupConfigSheet" asset is missing from Resources, this logs an error and
		/// returns null, and the load is retried on each call.
		/// </summary>
		public static PickupConfigSheet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = Resources.Load<PickupConfigSheet>(typeof(PickupConfigSheet).Name);
					if (instance == null)
					{
						Debug.LogError("There is no PickupConfigSheet asset! Or it is not located in resources");
					}
				}
					

				return instance;
			}
		}

	}
}
