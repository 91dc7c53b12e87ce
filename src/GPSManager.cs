using UnityEngine;

/// <summary>
/// The device position. This build's device has no GPS: the location stays at zero, which the
/// callers read as "no fix".
/// </summary>
public class GPSManager : Singleton<GPSManager>
{
	private LocationInfo m_Location = new LocationInfo();

	public LocationInfo GetData()
	{
		return m_Location;
	}

	// 开启定位
	public void Start()
	{
		Debug.Log("GPS: no location service on this device");
	}
}
