/*
 * Row shape for m_Effect: ids, target and position types, and integer X, Y, Z.
 */
using UnityEngine;

/// <summary>
/// m_Effect テーブルの構造体
/// </summary>
public class m_Effect
{
	public int	id;
	public int	objectId;
	public int	targetType;
	public int	posType;
	public int	posX;
	public int	posY;
	public int	posZ;
}
