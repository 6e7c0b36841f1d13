// Stand-in for the KTGameCenter plugin: the game only keeps a reference to its component.
public class KTGameCenter : UnityEngine.MonoBehaviour
{
}
