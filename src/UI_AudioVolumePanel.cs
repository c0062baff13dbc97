/*
 * Keeps three volume sliders in step with the player's effect, music and voice volumes. Show loads
 * the stored values into the sliders, and each change handler writes its slider back to the player
 * and requests a save.
 */
using UnityEngine;

public class UI_AudioVolumePanel : UI_PanelBase
{
	public override void Show()
	{
		base.Show();

		effectSlider.sliderValue = Player.Instance.audioEffectVolume_;
		musicSlider.sliderValue = Player.Instance.audioMusicVolume_;
		voiceSlider.sliderValue = Player.Instance.audioVoiceVolume_;
	}

	/// <summary>
	/// stepValue is not used; the handler reads the slider's own value instead.
	/// </summary>
	void OnVolume_EffectChange(float stepValue)
	{
		Player.Instance.SetAudioEffectVolume(effectSlider.sliderValue);
		BatchSaveController.Instance.PushSaveRequest();
	}

	void OnVolume_MusicChange(float stepValue)
	{
		Player.Instance.SetAudioMusicVolume(musicSlider.sliderValue);
		BatchSaveController.Instance.PushSaveRequest();
	}

	void OnVolume_VoiceChange(float stepValue)
	{
		Player.Instance.SetAudioVoiceVolume(voiceSlider.sliderValue);
		BatchSaveController.Instance.PushSaveRequest();
	}

	public UISlider effectSlider;
	public UISlider musicSlider;
	public UISlider voiceSlider;
}
