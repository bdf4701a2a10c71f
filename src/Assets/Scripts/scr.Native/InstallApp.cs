/*
 * Asks the Android package manager, through Unity's JNI bridge, either how many applications are
 * installed or whether one package name is among them. Both public methods go the same way: the
 * UnityPlayer class, then its current activity, then the PackageManager, then the list returned by
 * getInstalledApplications(0). CheckInstalledPackage then reads each list entry through
 * GetPackageName. Each method attaches the thread and pushes a local JNI frame, and pops that
 * frame in finally, so Java references made inside it are freed even when a call throws.
 * Exceptions are logged and leave the default result: 0, false or an empty string.
 */
using UnityEngine;

public class InstallApp : MonoBehaviour
{

    public int InstalledPackage()
    {
        int _installCheck = 0;

        // The JNI calls below need the calling thread to be attached to the Java VM.
        AndroidJNI.AttachCurrentThread();
        AndroidJNI.PushLocalFrame(0);
        try
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        using (AndroidJavaObject applicationInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", 0))
                        {
                            // This is the Java List size. If any step above throws, the result
                            // stays 0, so a result of 0 can mean either no applications or a
                            // failed query.
                            _installCheck = applicationInfoList.Call<int>("size");
                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
        finally
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);

        }

        Debug.Log(" --> installCheck app : " + _installCheck);
        return _installCheck;
    }


    //당신이 찾는 패키지명이 장치에 설치되었는지 확인하는 함수 파라메터로는 패키지명을 넘겨준다
    public bool CheckInstalledPackage(string packageName)
    {

        bool _packageCheck = false;

        AndroidJNI.AttachCurrentThread();
        AndroidJNI.PushLocalFrame(0);
        try
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        using (AndroidJavaObject applicationInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", 0))
                        {
                            int installedPackageCount = applicationInfoList.Call<int>("size");

                            // A linear scan that stops at the first exact match. Matching is
                            // ordinal and case-sensitive through string.Equals.
                            for (int index = 0; index < installedPackageCount; ++index)
                            {
                                string str = GetPackageName(applicationInfoList, index);

                                if (!string.IsNullOrEmpty(str))
                                {
                                    if (packageName.Equals(str))
                                    {
                                        _packageCheck = true;
                                        break;

                                    }
                                }
                            }


                        }
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("InstallApp exception :  " + e.Message);
        }
        finally
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        return _packageCheck;
    }

    string GetPackageName(AndroidJavaObject joApplicationInfoList, int index)
    {
        string returnStr = string.Empty;
        AndroidJNI.AttachCurrentThread();
        // This frame is nested inside the caller's frame and is popped for each entry, so a long
        // application list does not pile up local references.
        AndroidJNI.PushLocalFrame(0);
        try
        {
            using (AndroidJavaObject app = joApplicationInfoList.Call<AndroidJavaObject>("get", index))
            {
                returnStr = app.Get<string>("packageName");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("GetPackageName exception : " + e);
            // An entry that cannot be read gives an empty string, which the caller skips. One bad
            // entry therefore does not stop the scan.
            return string.Empty;
        }
        finally
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }

        return returnStr;
    }


}
