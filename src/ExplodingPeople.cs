/*
 * Pushes the body with a large random force, mostly upward, and plays a male or female clip at a
 * random pitch; the F key triggers it too.
 */
using UnityEngine;

public class ExplodingPeople : MonoBehaviour {
	
	public AudioClip male;
	public AudioClip female;
	
	void Update () {
	if(Input.GetKeyDown(KeyCode.F)){
		Explode();
	}
	}
	
	public void Explode(){
		if(Random.value > 0.5f){
			audio.clip = male;
		}else{
			audio.clip = female;
		}
		float randx = Random.Range(-1f,1f);
		float randy = Random.Range(0.5f,0.75f);
		float randz = Random.Range(-1f,1f);
		// Random value up to 20000, passed to Play as its start delay.
		ulong delay = (ulong)(Random.value * 20000);
		print ("Boom!");
		rigidbody.AddForce(randx*10000,randy * 50000,randz * 10000);
		audio.pitch = Random.Range(0.75f,1f);
		audio.Play(delay);
	}
}
