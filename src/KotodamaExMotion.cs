/*
 * Parses a motion script into timed commands and runs each one once its frame is reached, counting
 * 30 frames per second from when the script was set. Motion and face commands trigger the body and
 * face animators on the same object, and voice commands play through the sound player. Executed
 * commands are removed, so IsPlaying turns false when the list is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Kotodama;

/// <summary>
/// 特殊動作スクリプトの再生。スクリプトは "@種類@:フレーム:値/" の並び（30フレーム/秒）で、
/// @Motion@ は体のモーション、@Face@ は表情、@Voice@ はボイス（知らない種類は飛ばす）
/// </summary>
public class KotodamaExMotion : MonoBehaviour
{
	const float FRAME_RATE = 30f;
	const string MOTION = "@Motion@";
	const string FACE = "@Face@";
	const string VOICE = "@Voice@";

	class Command
	{
		public string kind;
		public int frame;
		public string param;
	}

	List<Command> commandList = new List<Command>();
	float startTime;

	/// <summary>
	/// 今のスクリプトにボイスがある
	/// </summary>
	public bool HasVoice { get; private set; }
	/// <summary>
	/// まだ実行していない命令が残っている
	/// </summary>
	public bool IsPlaying { get { return commandList.Count > 0; } }

	/// <param name="voice_file">スクリプトとは別に最初に鳴らすボイス（空ならなし）</param>
	public void SetExMotion(string ex_motion, string voice_file)
	{
		commandList.Clear();
		foreach (string cmd in (ex_motion ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] prm = cmd.Split(':');
			// Each command needs at least three colon-separated parts and a whole-number frame, or
			// parsing throws.
			commandList.Add(new Command { kind = prm[0], frame = int.Parse(prm[1]), param = prm[2] });
		}
		if (!string.IsNullOrEmpty(voice_file)) commandList.Add(new Command { kind = VOICE, frame = 0, param = voice_file });
		HasVoice = commandList.Exists(p => p.kind == VOICE);
		startTime = Time.time;
		// Calling Update at once runs frame-0 commands in this frame instead of waiting for the
		// next.
		Update();
	}

	public void Stop()
	{
		commandList.Clear();
		HasVoice = false;
	}

	void Update()
	{
		float frame = (Time.time - startTime) * FRAME_RATE;
		foreach (Command cmd in commandList.FindAll(p => p.frame <= frame)) {
			commandList.Remove(cmd);
			switch (cmd.kind) {
			case MOTION: GetComponent<KotodamaAnimator>().PlayMotion(cmd.param); break;
			case FACE: GetComponent<KotodamaAnimator2>().PlayMotion(cmd.param); break;
			case VOICE: SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(cmd.param)); break;
			}
		}
	}
}
