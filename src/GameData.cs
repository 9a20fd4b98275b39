/*
 * Scene singleton that holds materials, prefabs and animator controllers assigned in the
 * inspector, for other code to reach through the static instance.
 */
using UnityEngine;

public class GameData : MonoBehaviour {

	public static GameData instance;

	public Material borderMaterial;
    public Material spritesDefault;

	public Material enemy2FollowMaterial;
	public Material pastPlayerMaterial;
    
	public GameObject explosion;

	public RuntimeAnimatorController playerAnimator, enemy1Animator, enemy2Animator;

	public GameObject dynamiteBlack;
	public GameObject dynamiteParticles;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
