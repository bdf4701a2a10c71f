// Stand-in for Unity's Android Java bridge (not Unity's code): off a phone there is no Java to
// call, so every call does nothing and gives the type's default, but for the phone's installed
// applications: UnityPlayer.currentActivity, getPackageManager(), getInstalledApplications(),
// size(), get(i) and packageName answer from the setting ANDROID_INSTALLED_PACKAGES (comma-separated).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		object value;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		static T Answer<T>(string className, object value = null)
		{
			return (T)(object)new AndroidJavaObject(className) { value = value };
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return className == "android.content.pm.ApplicationInfo" && fieldName == "packageName" ? (FieldType)value : default(FieldType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? Answer<FieldType>("android.app.Activity") : default(FieldType);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (className == "android.app.Activity" && methodName == "getPackageManager") return Answer<ReturnType>("android.content.pm.PackageManager");
			if (className == "android.content.pm.PackageManager" && methodName == "getInstalledApplications") {
				string list = Environment.GetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES");
				return Answer<ReturnType>("java.util.List", string.IsNullOrEmpty(list) ? new string[0] : list.Split(','));
			}
			if (className == "java.util.List" && methodName == "size") return (ReturnType)(object)((string[])value).Length;
			if (className == "java.util.List" && methodName == "get") return Answer<ReturnType>("android.content.pm.ApplicationInfo", ((string[])value)[(int)args[0]].Trim());
			return default(ReturnType);
		}

		public void Call(string methodName, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int PushLocalFrame(int capacity) { return 0; }
		public static IntPtr PopLocalFrame(IntPtr result) { return IntPtr.Zero; }
	}
}
