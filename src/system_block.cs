using UnityEngine;

public class system_block : MonoBehaviour
{

	/*This is the parent class of all systems. It handles all common functions of parts, all the
 * stat variables, and sets up the more complex functions of more complicated parts*/

	//identification number corresponding to what type of block this is
	public int BlockID;
	//what is this block called
	public string BlockName = string.Empty;
	//if this block needs to animate, here is an animator
	public Animator anim;
	public bool isCore;
	public bool isExplosive;
	public bool isFitting;
	public bool isShield;
	
	//this describes the sum attributes of the parts
	public int ShieldHP = 1;
	public float cpuCost;
	public float powerCost;
	public float thrust;
	public float maneuvering;
	public float capacitor;
	public float collectionRange;
	public float weight = 1.0f;

	//this handles custom flags that parts can have, basically a tagging system
	public string flags = string.Empty;

	public bool hasMoveEffect;

	public Transform doodad;

	private float inity;
	private float inityScale;
	private float currentEffectScaleMin = 0.3f;
	private float currentEffectScaleMax = 1f;

	//scaleValue is a number from 0.3f to 1f (percentage) that determines, on a percentage
	//basis, how big the doodad is to make interfacing easier
	private float scaleValue;

	public void Start()
	{

		if (transform.childCount>0 && transform.GetChild(0) != null)
		{
			doodad = transform.GetChild(0);
			inity=doodad.transform.localPosition.y;
			inityScale=transform.lossyScale.y;
			scaleValue=1f;
		}
	}
	/*this function is what animates the "siege" doodad. where a trail of dust moves
	 away from the center of the block.*/
	public void doMoveEffect()
	{
		if (scaleValue < currentEffectScaleMax)
		{
			scaleValue+=Time.deltaTime*2.0f;
			scaleValue=Mathf.Min(scaleValue, currentEffectScaleMax);
			doodad.transform.localScale=new Vector3(doodad.transform.localScale.x,inityScale*scaleValue,doodad.transform.localScale.z);
			doodad.transform.localPosition=new Vector3(doodad.transform.localPosition.x, (inity*scaleValue),doodad.transform.localPosition.z);
		}
	}
	public void Update()
	{
		if (doodad != null)
		{
			if (scaleValue >= currentEffectScaleMin)
			{
				scaleValue-=Time.deltaTime;
				scaleValue=Mathf.Max(scaleValue, currentEffectScaleMin);
				doodad.transform.localScale=new Vector3(doodad.transform.localScale.x,inityScale*scaleValue,doodad.transform.localScale.z);
				doodad.transform.localPosition=new Vector3(doodad.transform.localPosition.x, (inity*scaleValue),doodad.transform.localPosition.z);
			}
		}

	}
}
