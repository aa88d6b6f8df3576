using GALMETOR;
using UnityEngine;

public class SelfTalkService : MonoBehaviour {
	public float currentTime = 0;

	public int maxRandomTime = 30;
	public int minRandomTime = 15;

	// Use this for initialization
	void Start () {
		// Int overload of Random.Range excludes the max, so with 15 and 30 the first line comes
		// after 15 to 29 seconds.
		this.currentTime = Random.Range(minRandomTime ,maxRandomTime);
	}
	
	// Update is called once per frame
	void Update () {
		this.currentTime -= Time.deltaTime;
		// The countdown is reset on each play, so lines repeat at a new random interval each time.
		if(this.currentTime < 0) {
			AudioManager.Instance.PlaySFX("selfTalk",-1,1,false);
			this.currentTime = Random.Range(minRandomTime ,maxRandomTime);
		}
	}
}
