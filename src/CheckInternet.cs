/*
 * Both properties report online unless reachability is NotReachable; the fast check only reuses
 * the first.
 */
using UnityEngine;

public static class CheckInternet
{
  public static bool IsConnectedToInternet
  {
    get { return Application.internetReachability != NetworkReachability.NotReachable; }
  }

  public static bool FastCheckInternetConnection
  {
    get { return IsConnectedToInternet; }
  }
}
