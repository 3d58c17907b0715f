/*
 * Holds one affect entry: either a code with a numeric value, or a code, display text and value
 * format read from the affect table row given by index.
 */
using UnityEngine;

public class AffectData{

	public AffectData(){

	}

	public AffectData( int nExcelIndex ){
		this.text = CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetUI_TEXT(nExcelIndex);
		this.valueFormat = CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetUI_VALUE(nExcelIndex);
		// The index is cast to byte before the enum cast, so the code comes from its low byte
		// only.
		this.affectCode = (eAffectCode)(byte)CExcelData_AFFECT_DATA.instance.AFFECT_DATABASE_GetINDEX(nExcelIndex);
	}

	public AffectData( eAffectCode code, float optValue ){
		this.affectCode = code;
		this.value = optValue;
	}

	public string text{
		get;
		set;
	}

	public float value{
		get;
		set;
	}
	
	public string valueFormat{
		get;
		private set;
	}

	public eAffectCode affectCode{
		get;
		set;
	}

}
