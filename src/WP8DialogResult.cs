/// <summary>
/// Three results of a dialog: yes, no, or declined.
/// </summary>
public enum WP8DialogResult {
	YES,
	NO,
	DECLINED
}
