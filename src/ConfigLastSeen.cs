/*
 * Keeps a lazily created, process-wide record of the last active prompt, selected entity and
 * selected alliance project.
 */
using com.torvinex.wolf.config;

public class ConfigLastSeen {
	public PromptAction lastActivePrompt;
	public EntityTemplate lastSelectedEntity;
	public AllianceProjectTemplate lastSelectedProject;

	private static ConfigLastSeen _instance;
	public static ConfigLastSeen Instance {
		get {
			if (_instance == null) {
				_instance = new ConfigLastSeen();
			}
			return _instance;
		}
	}
}
