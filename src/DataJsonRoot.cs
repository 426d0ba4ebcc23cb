using System.Collections.Generic;


/// <summary>
/// Property names must match the JSON keys exactly, including odd spellings like Enymy_Gold.
/// </summary>
public class AttackUP
{
	/// <summary>
	/// 等级
	/// </summary>
	public int Level { get; set; }


	/// <summary>
	/// 攻击力
	/// </summary>
	public string Attack { get; set; }


	/// <summary>
	/// 花费金币
	/// </summary>
	public int Gold { get; set; }

}

public class LevelBase
{
	/// <summary>
	/// 表格ID
	/// </summary>
	public int Level { get; set; }


	/// <summary>
	/// 怪物血量
	/// </summary>
	public string Enemy_Blood { get; set; }


	/// <summary>
	/// 玩家格子数
	/// </summary>
	public int Tower_Number { get; set; }


	/// <summary>
	/// 怪物数量
	/// </summary>
	public int Enemy_Number { get; set; }


	/// <summary>
	/// 怪物类型A占比
	/// </summary>
	public float Enemy1 { get; set; }


	/// <summary>
	/// 怪物类型B占比
	/// </summary>
	public float Enemy2 { get; set; }


	/// <summary>
	/// 怪物类型C占比
	/// </summary>
	public float Enemy3 { get; set; }


	/// <summary>
	/// 怪物类型D占比
	/// </summary>
	public float Enemy4 { get; set; }


	/// <summary>
	/// 怪物类型E占比
	/// </summary>
	public float Enemy5 { get; set; }


	/// <summary>
	/// The name must stay as spelled to keep matching the table key.
	/// </summary>
	public int Enymy_Gold { get; set; }


	public int FallBulletID { get; set; }

}

public class BulletBase
{
	/// <summary>
	/// ID
	/// </summary>
	public int ID { get; set; }


	/// <summary>
	/// 模型
	/// </summary>
	public string Prefab { get; set; }


	/// <summary>
	/// 名称
	/// </summary>
	public string Name { get; set; }


	/// <summary>
	/// 装备icon
	/// </summary>
	public string NameIcon { get; set; }


	/// <summary>
	/// 子弹Icon
	/// </summary>
	public string Icon { get; set; }


	/// <summary>
	/// 移动速度
	/// </summary>
	public float Speed { get; set; }


	/// <summary>
	/// 移动时间
	/// </summary>
	public float SpeedTime { get; set; }


	/// <summary>
	/// 解锁需要钻石数
	/// </summary>
	public int Unlock { get; set; }

}

public class TuoLuoBase
{
	/// <summary>
	/// ID
	/// </summary>
	public int ID { get; set; }


	/// <summary>
	/// 名称
	/// </summary>
	public string Name { get; set; }


	/// <summary>
	/// 坨罗Icon
	/// </summary>
	public string Icon { get; set; }


	/// <summary>
	/// 解锁类型
	/// </summary>
	public int LockType { get; set; }


	/// <summary>
	/// 解锁条件
	/// </summary>
	public string Gold { get; set; }


	/// <summary>
	/// 坨罗收入增益
	/// </summary>
	public float IncomeAdd { get; set; }

}

public class EnemyBase
{
	/// <summary>
	/// ID
	/// </summary>
	public int ID { get; set; }


	/// <summary>
	/// 名称
	/// </summary>
	public string Name { get; set; }


	/// <summary>
	/// 预制体名称
	/// </summary>
	public string Prefab { get; set; }


	/// <summary>
	/// 敌人体积大小
	/// </summary>
	public int Size { get; set; }


	/// <summary>
	/// 怪物血量增幅
	/// </summary>
	public float Blood { get; set; }


	/// <summary>
	/// 移动分割数
	/// </summary>
	public string Split { get; set; }


	/// <summary>
	/// 跳跃次数
	/// </summary>
	public int Jump { get; set; }


	/// <summary>
	/// 跳板颜色
	/// </summary>
	public string Color { get; set; }

}


public class EnemyUnlock
{
	/// <summary>
	/// 关卡数
	/// </summary>
	public int Level { get; set; }


	/// <summary>
	/// 怪物ID
	/// </summary>
	public int BType { get; set; }


	/// <summary>
	/// 出现怪物类型概率
	/// </summary>
	public float LockRate { get; set; }

}




/// <summary>
/// One list per table. A list stays null when its key is absent from the JSON.
/// </summary>
public class DataJsonRoot
{
	public DataJsonRoot()
	{
	}

	public List<AttackUP> AttackUP { get; set; }
	public List<LevelBase> LevelBase { get; set; }
	public List<BulletBase> BulletBase { get; set; }
	public List<TuoLuoBase> TuoLuoBase { get; set; }
	public List<EnemyBase> EnemyBase { get; set; }
	public List<EnemyUnlock> EnemyUnlock { get; set; }
}
