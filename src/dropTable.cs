/*
 * Holds a level's drop tables as space-separated "x,y" strings and parses them at Start into
 * Vector2 arrays for the common, uncommon and rare block lists and the rank items. Within a fixed
 * calendar window, extra pairs are appended before parsing.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

public class dropTable : MonoBehaviour {
	
	public Vector2 SRankItem;
	public Vector2 ARankItem;
	public Vector2 BRankItem;
	public Vector2 CRankItem;
	public Vector2 DRankItem;
	
	public string RareCSV;
	public string uncommonCSV;
	public string commonCSV;
	public string rankCSV;
	
	public GameObject[] rareDrop;
	public GameObject[] uncommonDrop;
	public GameObject[] commonDrop;
	
	public Vector2[] commonBlock;
	public Vector2[] uncommonBlock;
	public Vector2[] rareBlock;

	public string levelUnlock = "C";
	
	public void Start(){
		// Parsing happens only when all three block strings are non-null; an empty string keeps
		// the array set in the editor.
		if ((this.RareCSV != null) && (this.uncommonCSV != null) && (this.commonCSV != null)){
			addSeasonal();
			if (this.RareCSV != string.Empty){
				this.rareBlock = parseWorkingString(this.RareCSV);
			}
			
			if (this.uncommonCSV != string.Empty){
				this.uncommonBlock = parseWorkingString(this.uncommonCSV);
			}
			
			if (this.commonCSV != string.Empty){
				this.commonBlock = parseWorkingString(this.commonCSV);
			}
			
			if (this.rankCSV != string.Empty){
				// The rank string needs at least four pairs, which are read in order as S, A, B
				// and C.
				Vector2[] CSVRank = this.parseWorkingString(this.rankCSV);
				this.SRankItem = CSVRank[0];
				this.ARankItem = CSVRank[1];
				this.BRankItem = CSVRank[2];
				this.CRankItem = CSVRank[3];
			}
		}
	}
	
	protected Vector2[] parseWorkingString(string workingString){
		// For example, "0,5 2,17" gives [(0,5), (2,17)]. A token without a second value stays
		// (0,0), and a non-integer part makes int.Parse throw.
		string[] stringArray = workingString.Split(new char[]{Convert.ToChar(" ")});
		Vector2[] parsedString = new Vector2[stringArray.Length];
		for (int i = 0; i < stringArray.Length; i++){
			string[] stringArray2 = stringArray[i].Split(new char[]{Convert.ToChar(",")});
			if ( (stringArray2.Length > 1) && (stringArray2[1] != string.Empty) ){
				parsedString[i] = new Vector2(int.Parse(stringArray2[0]),int.Parse(stringArray2[1]));
			}
		}
		
		return parsedString;
	}

	protected void addSeasonal()
	{
		System.DateTime dateTime = System.DateTime.Now;
		if( dateTime.Month == 10 && dateTime.Day > 22 )
		{
			// Each append starts with a space, so an empty original string leaves a leading empty
			// token that parses to (0,0).
			RareCSV = RareCSV + " 0,148 0,149 0,150 0,151 0,152 0,153 0,154 0,155 0,156 0,157 0,158 0,159 0,160 0,161 0,162 0,163 0,164 0,165 0,166 0,167 0,168 2,17 2,18";
			uncommonCSV = uncommonCSV + " 0,148 0,149 0,150 0,151 0,152 0,153 0,154 0,155 0,156 0,157 0,158 0,159 0,160 0,161 0,162 0,163 0,164 0,165 0,166 0,167 0,168 2,17 2,18";
			commonCSV = commonCSV + " 0,148 0,149 0,150 0,151 0,152 0,153 0,154 0,155 0,156 0,157 0,158 0,159 0,160 0,161 0,162 0,163 0,164 0,165 0,166 0,167 0,168 2,17 2,18";
		}
	}
	
}
