/*
 * Wraps a car's serialized data asset and computes its CarParameter from the asset bytes on first
 * access. The result is cached until CalculateParameter(true) recomputes it, and the cost and
 * parameter getters all go through this cache.
 */
using UnityEngine;

#pragma warning disable 0649

public class CarTemplate : MonoBehaviour
{
	public string displayName;
	public TextAsset resource;

	private bool isParameterCalculated = false;

	private long costMoney = 0;
	private long costGem = 0;

	//Car Tier 
	public int tier = 0;

	CarParameter parameter = null;
	
	public long CostMoney
	{
		get
		{
			CalculateParameter ();
			return parameter.CostMoney;
		}
	}
	
	public long CostGem
	{
		get
		{
			CalculateParameter ();
			return parameter.CostGem;
		}
	}

	public CarParameter Parameter
	{
		get
		{
			CalculateParameter ();
			return parameter;
		}
	}

	public bool IsValid ()
	{
		return resource != null;
	}
	
	void Awake ()
	{
	}

	public CarEntity ToEntity ()
	{
		var entity = new CarEntity (this);
		return entity;
	}

	public float TotalValue ()
	{
		// Integer division happens before truncation: 2500 money and 3 gems give 32500 / 1000 =
		// 32.
		return MathUtil.TruncateFloat((CostMoney + CostGem * 10000L) / 1000L, 1);
	}

	public void CalculateParameter (bool force = false)
	{
		//강제가 아닐 때는 여기서 끝!
		if (!force && isParameterCalculated) {
			return;
		}
		
		parameter = CarAssembler.CalculateCarParameter (resource.bytes);
		isParameterCalculated = true;
	}

}
