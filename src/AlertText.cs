/*
 * Shows a message on the attached Text for a set number of seconds, then fades it out over one
 * second.
 */
using UnityEngine;
using UnityEngine.UI;
public class AlertText : MonoBehaviour {
	private float time;
	private bool end=true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(time>0){
			time-=Time.deltaTime;
		}
		else{
			if(!end){
				GetComponent<Text>().CrossFadeAlpha(0.0f,1.0f,false);
				end=true;
			}


		}
	}
	
	/// <summary>
	/// Type 1 gives blue, 2 red, anything else white. Clearing end lets Update run the fade-out
	/// once.
	/// </summary>
	public void setText(string s,int type,float times){
		if(type==1){
			GetComponent<Text>().color=Color.blue;

		}else if(type==2){
			GetComponent<Text>().color=Color.red;
		}else
		{
			GetComponent<Text>().color=Color.white;
		}
		time=times;

		end=false;
		GetComponent<Text>().CrossFadeAlpha(1.0f,0.1f,false);
		GetComponent<Text>().text=s;
	}
}
