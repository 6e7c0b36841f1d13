// Stand-in for the Firebase app: its dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available
	}

	public sealed class FirebaseApp
	{
		/// <summary>An already completed task answering Available.</summary>
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}
