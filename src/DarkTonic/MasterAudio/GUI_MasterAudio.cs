using System;
#if UNITY_5
using UnityEngine.Audio;
#endif
using UnityEngine;

#pragma warning disable 162

/*! \cond PRIVATE */
namespace DarkTonic.MasterAudio {
    // ReSharper disable once UnusedMember.Global
    [Serializable]
    public class MusicSetting {
        public string alias = string.Empty;
        public string resourceFileName = string.Empty;
        public bool isExpanded = true;
        public string songStartedCustomEvent = string.Empty;
        public bool songStartedEventExpanded = false;
        public string songChangedCustomEvent = string.Empty;
        public bool songChangedEventExpanded = false;
        public MasterAudio.AudioLocation audLocation = MasterAudio.AudioLocation.Clip;
        public AudioClip clip = null;
        public bool isLoop = false;
        public float customStartTime = 0f;

        public int lastKnownTimePoint = 0;

        public string songName = string.Empty;
        public float volume = 1f;
        public float pitch = 1f;
        public int songIndex = 0;
    }

    [Serializable]
    public class GroupFadeInfo {
        public MasterAudioGroup ActingGroup;
        public string NameOfGroup;
        public bool IsActive = true;
        public float TargetVolume;
        public float VolumeStep;
        public Action completionAction = null;
    }

    [Serializable]
    public class BusFadeInfo {
        public string NameOfBus;
        public GroupBus ActingBus;
        public bool IsActive = true;
        public float TargetVolume;
        public float VolumeStep;
        public Action completionAction = null;
    }

    [Serializable]
    public class DuckGroupInfo {
        public string soundType = "[None]";
        public float riseVolStart = 0.5f;
    }
}
/*! \endcond */
