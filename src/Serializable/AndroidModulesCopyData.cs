/*
 * Serializable copy lists for ModuleUtility.CopyModules. Each gameId names a target folder, and
 * each name pair maps a raw resource to its destination file.
 */
using System;

namespace PribeLor.SmartTvLobby.Serializable {
[Serializable] //Android要copy的資料格式(劇情遊戲專用)
public class AndroidModulesCopyData {
    public string gameName;
    public string gameId;
    public string packageName;
    public AndroidModulesCopyName[] names;
}

[Serializable] //Android要copy的資料格式(劇情遊戲專用)
public class AndroidModulesCopyName {
    public string rawDataName;
    public string destName;
}
}
