/// <summary>
/// A position from GPSManager; zero latitude and longitude mean no fix.
/// </summary>
public class LocationInfo
{
	public float latitude;
	public float longitude;
	public float altitude;
}
