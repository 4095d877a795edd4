using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Stats record for one car design. The *Int properties give truncated integer views of the float
/// stats.
/// </summary>
[Serializable]
public class CarParameter
{
	
	// 차 무게 (kg). 정밀도 0.1 -> 'WeightKilogram'에서 1자리를 잘라서 정수 차원으로 가져다 쓴다.
	// ex) 차 무게가 1800.0 이면 -> WeightKilogram은 1800
	public float Weight { set; get; }		
	public int WeightKilogram {
		get {
			return MathUtil.TruncateInt(Weight, 1);
		}
	}

	// 차 블록단위 Size (const). 정밀도 1.0
	public Vector3 Size { set; get; }
	public float Length { 
		get {
			return Size.z;
		}
	}
	public int LengthCentimeter {
		get {
			return MathUtil.TruncateInt(Length * 100f, 1);
		}
	}
	public float Width { 
		get {
			return Size.x;
		}
	}
	public int WidthCentimeter {
		get {
			return MathUtil.TruncateInt(Width * 100f, 1);
		}
	}
	public float Height { 
		get {
			return Size.y;
		}
	}
	public int HeightCentimeter {
		get {
			return MathUtil.TruncateInt(Height * 100f, 1);
		}
	}

	// 차 무게 중심
	public Vector3 Center { set; get; }

	// 차 방어력. 정밀도 0.001 -> 'DefenseInt'에서 10자리를 잘라서 정수 차원으로 가져다 쓴다.
	// ex) 차 방어력이 365.0154 이면 -> DefenseInt는 3650
	public float Defense { set; get; }
	public float Offense { set; get; }
	public int DefenseInt {
		get {
			return MathUtil.TruncateInt(Defense, 10);
		}
	}
	public int OffenseInt {
		get {
			return MathUtil.TruncateInt(Offense, 10);
		}
	}

	// 차 내구도. const.
	public float Toughness { set; get; }
	public int ToughnessInt {
		get {
			return MathUtil.TruncateInt(Toughness, 10);
		}
	}

	/// <summary>
	/// 차 좌표계의 중심을 기준으로 한 방어력 정보.
	/// 장갑차의 경우 앞쪽에서 쏘는 총알로부터 차를 보호할 수 있지만,
	/// 우회해서 측/후면에서 공격할 경우 방어력이 허약하여 공격에 취약하다는 정보.
	/// </summary>
	public Dictionary<Vector3, float> Armors { set; get; }

	// 차의 추진력
	public float Thrust { set; get; }
	public int ThrustInt {
		get {
			return MathUtil.TruncateInt(Thrust, 10);
		}
	}

	// 출력 성능
	public float Output { set; get; }
	public int OutputInt {
		get {
			return MathUtil.TruncateInt(Output, 10);
		}
	}

	// 차에 올라간 전체 블록의 수
	public int NumOfBlock { set; get; }

	// 차에 장착된 바퀴의 수
	public int NumOfTire { set; get; }

	// 차에 장착된 무기의 수
	public int NumOfWeapon { set; get; }

	// 차가 기본적으로 가진 총알 용량
	public int Capacity { set; get; }

	// 차 구매 머니
	public int CostMoney { set; get; }
	public int CostGem { set; get; }

	public int Tier { set; get; }

	/// <summary>
	/// Debug string. Each field is followed by its unit suffix with no separator, except the space
	/// before Tier.
	/// </summary>
	public override string ToString ()
	{
		return Weight + "KG"  + Size + "SZ"  + Defense + "DEF"  + Toughness + "HP"  + Thrust + "TH"  + Output + "OT" + Capacity + "CAP " + Tier + "TIER";
	}

	/// <summary>
	/// Every number starts at zero and Armors at an empty dictionary, so a new instance has no null
	/// members.
	/// </summary>
	public CarParameter() {
		Weight = 0f;
		Size = Vector3.zero;
		Center = Vector3.zero;
		Defense = 0f;
		Offense = 0f;
		Toughness = 0f;
		Armors = new Dictionary<Vector3, float>();
		Thrust = 0f;
		Output = 0f;
		NumOfBlock = 0;
		NumOfTire = 0;
		NumOfWeapon = 0;
		Capacity = 0;
		CostMoney = 0;
		CostGem = 0;
		Tier = 0;
	}
}
