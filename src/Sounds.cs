/*
 * Maps each sound enum value to a file name and forwards play and load requests to AudioManager
 * under that name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sounds {
	public enum ESound {
		bip,
		diamond,
		diamondDrop,
		egg,
		eggGem,
		explosion,
		grass,
		key,
		playerDead,
		rock,
		spiderSquash,
		takeDynamite,
		teleportEnter,
		teleportExit,
		door,
		drag,
		pastTimeDead,
		disappear,
		timeBack
	}

	/// <summary>
	/// Every ESound value needs an entry here, since all three methods index this dictionary and a
	/// missing key throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<ESound, string> audioPath = new Dictionary<ESound, string> {
		{ESound.bip, "bip.wav"},
		{ESound.diamond, "diamond.wav"},
		{ESound.diamondDrop, "diamondDrop.wav"},
		{ESound.egg, "egg.wav"},
		{ESound.eggGem, "eggGem.wav"},
		{ESound.explosion, "explosion.wav"},
		{ESound.grass, "grass.wav"},
		{ESound.key, "key.wav"},
		{ESound.playerDead, "playerDead.wav"},
		{ESound.rock, "rock.wav"},
		{ESound.spiderSquash, "spiderSquash.wav"},
		{ESound.takeDynamite, "takeDynamite.wav"},
		{ESound.teleportEnter, "teleportEnter.wav"},
		{ESound.teleportExit, "teleportExit.wav"},
		{ESound.door, "door.wav"},
		{ESound.drag, "drag.wav"},
		{ESound.pastTimeDead, "pastTimeDead.wav"},
		{ESound.disappear, "disappear.wav"},
		{ESound.timeBack, "timeBack.wav"}
	};

	/// <summary>
	/// Plays at full volume; the overload below takes a volume.
	/// </summary>
	public static void playSound(ESound sound) {
		AudioManager.Play (audioPath [sound], 1f);
	}

	public static void playSound(ESound sound, float volume) {
		AudioManager.Play (audioPath [sound], volume);
	}

	/// <summary>
	/// Hands the same file name to AudioManager.LoadSound, so a sound is loaded and played under
	/// one name.
	/// </summary>
	public static void loadSound(ESound sound) {
		AudioManager.LoadSound (audioPath [sound]);	
	}
}
