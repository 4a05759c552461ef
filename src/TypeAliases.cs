// Types that some scripts use without importing their namespace (config types, the comms command
// the battle deployer calls); these aliases make them visible everywhere.
global using EffectTemplate = com.torvinex.wolf.config.EffectTemplate;
global using AbilityTemplate = com.torvinex.wolf.config.AbilityTemplate;
global using ChangeBuildingCommand = comms.ChangeBuildingCommand;
global using ResourceType = com.torvinex.wolf.config.ResourceType;
global using ConfigFriends = com.torvinex.wolf.config.FriendConfig;
global using PlayerSwitchConfig = com.torvinex.wolf.config.PlayerSwitch;
