/*
 * One recorded slice turn: the axis to rotate about and the pieces that were in that slice when it
 * was recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateOperation
{
	//旋转轴
	public Vector3 rotateAxis = Vector3.up;

	//处于同一个层里面的小方块，可以进行旋转
	public List<Transform> cubeGroup = new List<Transform>();
}
