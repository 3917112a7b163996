// Stand-in for the Internet Reachability Verifier asset: its status follows the device's network
// (Application.internetReachability, set by the host); nothing is fetched to verify it.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status { Offline, NetVerified }

	public Status status
	{
		get
		{
			return Application.internetReachability == NetworkReachability.NotReachable ? Status.Offline : Status.NetVerified;
		}
	}
}
