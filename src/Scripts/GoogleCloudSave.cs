/*
 * Saves and loads one UTF-8 string in cloud slot 0 through the Play Games platform, and settles
 * slot conflicts. SaveState and LoadState reset CloudState to NONE and pass this object as the
 * callback. OnStateSaved and OnStateLoaded later set CloudState to a result, so it reads NONE
 * until a callback arrives. Loaded text is kept for GetCloudData. On a conflict, the save
 * timestamps of the two copies decide which is kept.
 */
using UnityEngine;
using System.Text;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GoogleCloudSave : OnStateLoadedListener {

    [HideInInspector]
    public CLOUD_DATA_STATE CloudState;
    /// <summary>
    /// Last successfully loaded text. A failed or null load leaves the previous value in place.
    /// </summary>
    private string CloudData;

    public void SaveState(string code)
    {
        CloudState = CLOUD_DATA_STATE.NONE;
        Debug.Log("- Cloud save begin.\n" + code);
        byte[] data = System.Text.Encoding.UTF8.GetBytes(code);
        // Saves and loads both use slot 0, so they share one cloud slot.
        int slot = 0;

        ((PlayGamesPlatform)Social.Active).UpdateState(slot, data, this);

    }
    public void OnStateSaved(bool success, int slot)
    {
        if (success)
        {
            CloudState = CLOUD_DATA_STATE.SAVE_SUCCESS;
        }
        else
        {
            CloudState = CLOUD_DATA_STATE.SAVE_FAILURE;
        }
        Debug.Log(" - Cloud save : " + success);
    }

    public void LoadState()
    {
        CloudState = CLOUD_DATA_STATE.NONE;
        Debug.Log(" - Cloud load begin.");
        int slot = 0;

        ((PlayGamesPlatform)Social.Active).LoadState(slot, this);
    }

    public void OnStateLoaded(bool success, int slot, byte[] data)
    {
        if (success)
        {
            if (data == null)
            {
                Debug.Log(" - Cloud load : Success but data is null!");
                CloudState = CLOUD_DATA_STATE.LOAD_SUCCESS_BUT_NULL;

            }
            else
            {
                string strData = System.Text.Encoding.UTF8.GetString(data);
                Debug.Log(" - Cloud load : success loading.\n" + strData);
                CloudState = CLOUD_DATA_STATE.LOAD_SUCCESS;
                CloudData = strData;
            }
        }
        else
        {
            CloudState = CLOUD_DATA_STATE.LOAD_FAILURE;
            Debug.Log(" - Cloud load : cloud data load Failure.");
        }
    }

    public string GetCloudData()
    {
        return CloudData;
    }

    // confilict
    public byte[] OnStateConflict(int slot, byte[] local, byte[] server)
    {
        // Both copies are decoded and unpacked into the shared save component only to read SaveNum
        // and SaveTime from each.
        save scrSave = GameObject.Find("Main").GetComponent<save>();

        string localStr = System.Text.Encoding.UTF8.GetString(local);
        scrSave.UnpackAllData(localStr);
        // local
        int localNum = scrSave.SaveNum;
        long localTimeBin = scrSave.SaveTime;
        // server
        string serverStr = System.Text.Encoding.UTF8.GetString(server);
        scrSave.UnpackAllData(serverStr);
        int srvNum = scrSave.SaveNum;
        long srvTimeBin = scrSave.SaveTime;

        Debug.Log(" ******** Conflict between Cloud and Local data! ********");
        // SaveTime is treated as DateTime ticks, here only for logging.
        System.DateTime localTime = new System.DateTime(localTimeBin);
        System.DateTime serverTime = new System.DateTime(srvTimeBin);
        Debug.Log(" **** LOCAL  num:" + localNum + " time:" + localTime);
        Debug.Log(" **** SERVER num:" + srvNum + " time:" + serverTime);

        // The newer SaveTime wins, and a tie goes to the server. When local wins it is unpacked
        // again, because the last unpack left the server copy in the save component; when the
        // server wins, that unpack already matches the returned bytes.
        if (localTimeBin > srvTimeBin)
        {
            localStr = System.Text.Encoding.UTF8.GetString(local);
            scrSave.UnpackAllData(localStr);
            Debug.Log(" ****>> use LOCAL.");
            return local;
        }
        Debug.Log(" ****>> use SERVER.");
        return server;
    }
}

public enum CLOUD_DATA_STATE : int {
	NONE,
	SAVE_SUCCESS,
	SAVE_FAILURE,
	LOAD_SUCCESS,
	LOAD_SUCCESS_BUT_NULL,
	LOAD_FAILURE
}
