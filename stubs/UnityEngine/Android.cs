// Stand-in for the Unity engine's bridge to Android's Java classes: there is no Java here, so each call
// is written to the log; an object asked for is a stand-in for it, any other value its type's default.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            return default(ReturnType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Debug.Log("Android: " + className + "." + fieldName);
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(FieldType);
        }
    }
}
