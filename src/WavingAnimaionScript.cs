/*
 * Each frame, advances the x component of every material's _WaveAndDistance vector by a random
 * step scaled by deltaTime, 0.1, and that vector's w.
 */
using UnityEngine;

public class WavingAnimaionScript : MonoBehaviour
{
	private Renderer rend;
	
	private Vector4 waving;
	private float wavingPower;
	
	private void Start()
	{
		rend = GetComponent<Renderer>();
	}
	
	private void Update()
	{
		for (int i=0; i<rend.materials.Length; i++)
		{
			waving = rend.materials[i].GetVector("_WaveAndDistance");
			wavingPower = waving.w;
			waving.x += Time.deltaTime * 0.1f * wavingPower * Random.value;
			rend.materials[i].SetVector("_WaveAndDistance", waving);
		}
	}
}
