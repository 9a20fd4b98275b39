using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

	float _timeDestroy; //Tiempo en el que se destruira

	void Awake () {
		// Until init is called the object never gets destroyed.
		_timeDestroy = Mathf.Infinity;
	}

	//Empiezas la cuenta para destruir
	public void init(float time) {
		_timeDestroy = Time.time + time;
	}

	// Update is called once per frame
	void Update () {
		//cuando llegas al tiempo destruyes el objeto
		if(Time.time > _timeDestroy){
			Destroy(this.gameObject);
		}
	}
}
