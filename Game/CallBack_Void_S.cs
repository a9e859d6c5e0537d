/// <summary>A callback given a name: FileUtil.loadConfig's onUpdated gets the name of the config that changed.</summary>
public delegate void CallBack_Void_S(string name);
