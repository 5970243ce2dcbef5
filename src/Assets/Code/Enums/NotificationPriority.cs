public enum NotificationPriority
{
	Informative,
	Normal,
	Urgent,
	Disastrous,
	BlackwatchPlaid
}
