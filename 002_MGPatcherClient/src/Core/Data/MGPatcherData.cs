/*
 * A serializable Unity ScriptableObject asset that holds patcher settings as Inspector-editable
 * fields: the current version, version and patch URLs, the game name, the patch-name format, an
 * update mode flag and a scene index.
 */
using System;
using UnityEngine;

namespace MGPatcherClient.Core.Data
{
    [Serializable]
    public class MGPatcherData : ScriptableObject
    {
        [SerializeField]
        public string currentVersion;
        [SerializeField]
        public string versionUrl;
        [SerializeField]
        public string patchesUrl;
        [SerializeField]
        public string gameName;
        [SerializeField]
        public string formatPatchName;
        [SerializeField]
        public bool directUpdate;
        [SerializeField]
        public int indexStartScene;
    }
}
