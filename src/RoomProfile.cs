/*
 * Shows the profile for KotodamaCommon.NowCharaNo once in Awake and runs the shared scene-child
 * update every frame.
 */
using UnityEngine;
using Kotodama;

public class RoomProfile : SceneChildControll {
	public CharactorProfile charactorProfile;
    
	// Use this for initialization
	void Awake () {
		InitSceneChildControll();
		charactorProfile.SetProfile( KotodamaCommon.NowCharaNo );
	}

    void Update () {
        UpdateSceneChild();
    }
}
