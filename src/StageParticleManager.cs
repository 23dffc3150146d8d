/*
 * Pools particle effects. Awake instantiates each ParticleData prefab limit times, inactive at
 * (-1000, 0, 0), and stores the ParticleSystems in one list per entry. Play reuses pool entries in
 * round-robin order and only places and fires a particle while MagnetSwitch reports the fever
 * state. A given audio source is played either way.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StageParticleManager : MonoBehaviour
{
	[Serializable]
	public class ParticleData
	{
		public GameObject particleObj;
		public int limit;
		[NonSerialized]
		public int currentIndex;
	}
	
	[SerializeField]
	private ParticleData[] particleDataList;
	
	private List<List<ParticleSystem>> particleList;
	
	private Vector3 initPos = new Vector3(-1000, 0, 0);
	
	private static StageParticleManager _instance = null;
	public static StageParticleManager Instance
	{
		get
		{
			return _instance;
		}
	}
	void Awake()
	{
		// Only the first instance becomes the shared one; later instances still build their own
		// pools.
		if (!_instance)
		{
			_instance = this;
		}
		particleList = new List<List<ParticleSystem>>();
		for (int i = 0; i < particleDataList.Length; i++)
		{
			List<ParticleSystem> list = new List<ParticleSystem>();
			for (int j = 0; j < particleDataList[i].limit; j++)
			{
				GameObject instantiate = Instantiate(particleDataList[i].particleObj,initPos,particleDataList[i].particleObj.transform.rotation) as GameObject;
				instantiate.SetActive(false);
                list.Add(instantiate.GetComponent<ParticleSystem>());
			}
			particleList.Add(list);
			particleDataList[i].currentIndex = 0;
		}
	}
	
	public void Play(int idx, Vector3 position, AudioSource audioSource = null)
	{
		if (idx < 0 || particleDataList.Length <= idx)
		{
			return;
		}

        if( MagnetSwitch.Instance.IsFeverState() == true )
        {
		    ParticleData data = particleDataList[idx];

		    particleList[idx][data.currentIndex].transform.position = position;
		    particleList[idx][data.currentIndex].gameObject.SetActive(true);
		    particleList[idx][data.currentIndex].Play();

		    // Wraps at limit, so with limit 3 the index runs 0, 1, 2, 0, restarting the oldest
		    // particle.
		    data.currentIndex = (data.currentIndex + 1) % data.limit;
        }
		if (audioSource != null)
		{
			SoundManager.Instance.PlaySE(audioSource);
		}
	}
}
