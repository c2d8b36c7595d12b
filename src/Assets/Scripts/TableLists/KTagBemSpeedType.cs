// Play speed of a table as service 91 reports it (int[0]).
public enum KTagBemSpeedType
{
	Normal = 0,
	Fast = 1
}
