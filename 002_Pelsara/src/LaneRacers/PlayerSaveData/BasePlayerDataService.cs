/*
 * Holds the player's save data, loading it lazily and writing it only after it has been marked
 * dirty. Subclasses supply storage through WriteSaveData and Load, and use LoadData to decrypt and
 * parse a stored string. Application quit and pause both call SaveIfDirty. Each load, dirtying,
 * save, reset and invalidation is announced on the injected global dispatcher.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.LaneRacers.Debugging;
using Pelsara.Framework.External;
using Pelsara.LaneRacers.EventTracking;
using Pelsara.LaneRacers.Events;
using UnityEngine;
using Pelsara.Framework.Core;
using Pelsara.LaneRacers.PlayerSaveData.Encryption;

namespace Pelsara.LaneRacers.PlayerSaveData
{
  public abstract class BasePlayerDataService
  {
    /// <summary>
    /// Key given to the AES encryptor used for both saving and loading strings.
    /// </summary>
    private const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";

    [Inject]
    private IEventTracker globalDispatcher;

    /// <summary>
    /// Set by SetDirty and cleared after a write, so repeated pauses write only once per change.
    /// </summary>
    private bool wasSetDirty;

    protected IDataEncryptor dataEncryptor;

    protected abstract void WriteSaveData();

    private PlayerData playerData;
    public PlayerData PlayerData
    {
      get
      {
        // First access calls Load. The base Load only dispatches an event, so this returns null
        // unless an override fills playerData.
        if (playerData == null)
        {
          Load();
        }
        return playerData;
      }
      protected set
      {
        playerData = value;
      }
    }

    public BasePlayerDataService()
    {
      // Injection runs in the constructor so globalDispatcher is set before any handler can
      // dispatch.
      ServiceInjector.InjectInto(this);
      dataEncryptor = new AESDataEncryptor(EncryptionKey);
      ApplicationServices.OnApplicationQuitEvent += OnApplicationQuit;
      ApplicationServices.OnApplicationPauseEvent += OnApplicationPaused;
    }

    void OnApplicationQuit()
    {
      SaveIfDirty();
      Debug.Log("PlayerData Saved automatically on OnApplicationQuit");
    }

    void OnApplicationPaused(bool isPaused)
    {
      SaveIfDirty();
      Debug.Log("PlayerData Saved automatically on OnApplicationPause");
    }

    public virtual void Load()
    {
      globalDispatcher.Dispatch(this, new PlayerDataLoadedEvent());
    }

    public virtual void SetDirty()
    {
      wasSetDirty = true;
      globalDispatcher.Dispatch(this, new PlayerDataDirtiedEvent());
    }

    public virtual void SaveIfDirty()
    {
      if (wasSetDirty)
      {
        WriteSaveData();
        globalDispatcher.Dispatch(this, new PlayerDataSavedEvent());
        wasSetDirty = false;
      }
    }

    public virtual void Reset()
    {
      globalDispatcher.Dispatch(this, new PlayerDataResetEvent());

      MarkStructureInvalid();
    }

    public virtual void MarkStructureInvalid()
    {
      globalDispatcher.Dispatch(this, new PlayerDataStructureInvalidatedEvent());
    }

    /// <summary>
    /// Decryption and parsing fail separately, and either failure reports false. A decrypt failure
    /// leaves playerData untouched, while a parse failure leaves the newly created PlayerData
    /// assigned.
    /// </summary>
    protected void LoadData(string data, out bool success)
    {
      try
      {
        data = dataEncryptor.DecryptString(data);
      }
      catch
      {
        success = false;
        return;
      }

      try
      {
        playerData = new PlayerData();
        JsonWrapper.FromJson(data, ref playerData);
      }
      catch
      {
        success = false;
        return;
      }

      success = true;
    }

    public string GetSaveData()
    {
      // Reading through the property may trigger Load first; serializing then encrypting is the
      // reverse of LoadData's order.
      string data = JsonWrapper.ToJson(this.PlayerData, true);
      data = dataEncryptor.EncryptString(data);
      return data;
    }

    public void SetPlayerData(PlayerData playerDataFromCloud)
    {
      // Reset's events fire before the cloud data replaces the current data, and a loaded event
      // then announces the new data.
      Reset();
      this.PlayerData = playerDataFromCloud;
      globalDispatcher.Dispatch(this, new PlayerDataLoadedEvent());
    }

    public void SetAge(int targetAge)
    {
      this.PlayerData.Age = targetAge;
    }
  }
}
