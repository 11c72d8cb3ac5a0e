/// <summary>
/// Settings of the build. Debug mode shows the store's God and Reset buttons.
/// </summary>
public class GlobalSettingData
{
	public static GlobalSettingData Instance = new GlobalSettingData();

	public bool isDebugMode = false;
}
