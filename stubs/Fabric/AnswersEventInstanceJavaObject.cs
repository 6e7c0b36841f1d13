// Stand-in for Fabric Answers: the Java-side event object the game's Answers wrapper logs.
namespace Fabric.Answers.Internal
{
	public class AnswersEventInstanceJavaObject
	{
		public UnityEngine.AndroidJavaObject javaObject;
	}
}
