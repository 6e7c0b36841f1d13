using UnityEngine;

namespace Fabric.Answers.Internal
{
	// See com.crashlytics.android.answers.Answers
	/**
	 * AnswersSharedInstanceJavaObject is a C# wrapper for the com.crashlytics.android.answers.Answers.
	 */
	internal class AnswersSharedInstanceJavaObject
	{
		private AndroidJavaObject javaObject;

		/// <summary>
		/// Default Constructor.
		/// </summary>	
		public AnswersSharedInstanceJavaObject()
		{
			AndroidJavaClass javaClass = new AndroidJavaClass("com.crashlytics.android.answers.Answers");
			// Needs the Android runtime and the Answers Java library, because it calls the static
			// getInstance through JNI.
			javaObject = javaClass.CallStatic<AndroidJavaObject>("getInstance");
		}

		public void Log(string methodName, AnswersEventInstanceJavaObject eventInstance)
		{
			// methodName must name a Java method on the Answers instance that accepts the event's
			// Java object.
			javaObject.Call(methodName, eventInstance.javaObject);
		}
	}
}
