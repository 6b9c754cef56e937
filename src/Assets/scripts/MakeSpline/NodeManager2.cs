/*
 * Builds a path from named child nodes and answers position queries along it, either straight
 * between nodes or along splines. Awake runs the base setup and the first Update calls DataInit
 * once, which reads node positions and per-node parameters, accumulates distance from the start
 * for each node and fits one spline for x and one for y over that distance. Callers keep their own
 * node index and travelled distance and pass them by ref; NodeCheck moves the index one node when
 * the distance crosses a boundary, and until data is loaded or once the last node is reached
 * queries return the zero vector.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GmMath;

namespace MakeSpline
{
public class NodeManager2 : BaseNodeSearch {

	public enum MoveType
	{
		LINE,
		SPLINE,
	}

	[SerializeField]
	private	MoveType		moveType;

	/// <summary>
	/// Parallel per-node lists filled in node-name order; index i in each list refers to the same
	/// node.
	/// </summary>
	private List<Vector3> mNodePointList = new List<Vector3>();
	private List<int> mNodeWaitCount = new List<int>();
	private List<float> mNodeSpeedRate = new List<float>();
	private List<int> mNodeJumpNode = new List<int>();
	private List<bool> mNodeActionNode = new List<bool>();
	/// <summary>
	/// Cumulative path length at each node, starting with 0 for the first node.
	/// </summary>
	private List<float> mNodeDistanceFromStart = new List<float>();
	private MathSpline mMathSplineX = new MathSpline();
	private MathSpline mMathSplineY = new MathSpline();
	/// <summary>
	/// Set once DataInit has built the lists and splines; queries return zero vectors until then.
	/// </summary>
	private bool		LoadCheck;
	private float mSumNodeDistance;


//------------------------------------

	void Awake() {
		OnInit();
	}

//------------------------------------

	void Update() {
		// DataInit is guarded by LoadCheck, so this rebuilds nothing after the first frame.
		DataInit();
	}

//------------------------------------

	private void Release() {
		OnRelease();

		if( mNodePointList != null ) {
			mNodePointList.Clear();
		}
		mNodePointList = null;

		if( mNodeWaitCount != null ) {
			mNodeWaitCount.Clear();
		}
		
		mNodeWaitCount = null;

		if( mNodeSpeedRate != null ) {
			mNodeSpeedRate.Clear();
		}
		
		mNodeSpeedRate = null;
		
		if( mNodeJumpNode != null ) {
			mNodeJumpNode.Clear();
		}
		
		mNodeJumpNode = null;
		
		if( mNodeActionNode != null ) {
			mNodeActionNode.Clear();
		}
		
		mNodeActionNode = null;
		
		if( mNodeDistanceFromStart != null ) {
			mNodeDistanceFromStart.Clear();
		}
		
		mNodeDistanceFromStart = null;
		if( mMathSplineX != null ) {
			mMathSplineX.Release();
		}
		mMathSplineX = null;
		
		if( mMathSplineY != null ) {
			mMathSplineY.Release();
		}
		mMathSplineY = null;
	}

//------------------------------------

	void DataInit() {
		if( LoadCheck == true ) {
			return;
		}

		// Lengths must be computed before the splines, since the splines use those distances as
		// their knots.
		SettingNodeLength2();
		SettingAllNodeSpline();

		LoadCheck = true;
	}
	
	/// <summary>
	/// Moves nodeNo by at most one node per call; with distances 0, 10 and 25, nodeNo 0 at distance
	/// 12 becomes 1, but distance 30 still only reaches 1 until the next call. At the last node
	/// nothing changes.
	/// </summary>
	public void NodeCheck(ref int nodeNo, ref float distance) {
		if( (nodeNo+1) >= mNodeDistanceFromStart.Count ) {
			return;
		}
		
		if( distance >= mNodeDistanceFromStart[nodeNo+1] ) {
			nodeNo++;
		}
		
		if( distance < mNodeDistanceFromStart[nodeNo] ) {
			if( nodeNo > 0 ) {
				nodeNo--;
			}
		}
	}
	
	/// <summary>
	/// Takes a 0 to 1 fraction of the whole path, clamps it and writes the clamped value back, then
	/// converts it to a distance; a rate of 0.5 on a 40-unit path queries distance 20.
	/// </summary>
	public Vector3 GetPosition_XRate(ref int nodeNo, ref float distanceRate, ref float waitcount) {
		Vector3 retPos = new Vector3(0f, 0f, 0f);
		
		if( LoadCheck == true ) {
			if( distanceRate < 0f ) {
				distanceRate = 0f;
			}
			if( distanceRate > 1f ) {
				distanceRate = 1f;
			}
			float distance = distanceRate*mSumNodeDistance;
			
			NodeCheck(ref nodeNo, ref distance );
			if( MoveEndCheck(ref nodeNo) == false ) {
				switch( moveType ) {
				case MoveType.LINE:
					retPos = GetPosition_Line(ref nodeNo, ref distance, ref waitcount );
					break;
				case MoveType.SPLINE:
					retPos = GetPosition_AllSpline(ref nodeNo, ref distance);
					break;
				}
			}
		}
		
		return retPos;
	}

	public Vector3 GetPosition(ref int nodeNo, ref float distance, ref int waitcount) {
		Vector3 retPos = new Vector3(0f, 0f, 0f);
		
		if( LoadCheck == true ) {
			// Works on a copy, so the caller's distance is not changed by the query.
			float mdistance = distance;
			NodeCheck(ref nodeNo, ref mdistance );
			if( MoveEndCheck(ref nodeNo) == false ) {
				switch( moveType ) {
				case MoveType.LINE:
					retPos = GetPosition_Line(ref nodeNo, ref mdistance, ref waitcount );
					break;
				case MoveType.SPLINE:
					retPos = GetPosition_AllSpline(ref nodeNo, ref mdistance);
					break;
				}
			}
		}
		
		return retPos;
	}
	
	public Vector3 GetPosition(ref int nodeNo, ref float distance, ref float waittime) {
		Vector3 retPos = new Vector3(0f, 0f, 0f);
		
		if( LoadCheck == true ) {
			float mdistance = distance;
			NodeCheck(ref nodeNo, ref mdistance );
			if( MoveEndCheck(ref nodeNo) == false ) {
				switch( moveType ) {
				case MoveType.LINE:
					retPos = GetPosition_Line(ref nodeNo, ref mdistance, ref waittime );
					break;
				case MoveType.SPLINE:
					retPos = GetPosition_AllSpline(ref nodeNo, ref mdistance);
					break;
				}
			}
		}
		
		return retPos;
	}

	public bool MoveEndCheck(ref int nodeNo) {
		// True at or past the last node, where no segment remains.
		if( nodeNo >= (mNodePointList.Count - 1) ) {
			return true;
		}
		
		return false;
	}

	public int GetNodeWaitCount(ref int nodeNo) {
		// The last node never reports a wait; every other node returns its stored count.
		if( nodeNo >= (mNodeWaitCount.Count - 1) ) {
			return 0;
		}
		
		return mNodeWaitCount[nodeNo];
	}
	
	public float GetNodeWaitTime(ref int nodeNo) {
		if( nodeNo >= (mNodeWaitCount.Count - 1) ) {
			return 0f;
		}
		
		return mNodeWaitCount[nodeNo];
	}

	public float GetNodeSpeedRate(ref int nodeNo) {
		// The last node reports speed rate 0 instead of its stored value.
		if( nodeNo >= (mNodeSpeedRate.Count - 1) ) {
			return 0f;
		}
		
		return mNodeSpeedRate[nodeNo];
	}

	public int GetNodeJumpNodeNo(ref int nodeNo) {
		// No bounds check; nodeNo must be a valid node index, and -1 is the stored value for no
		// jump.
		return mNodeJumpNode[nodeNo];
	}

	public bool GetNodeActionFlag(ref int nodeNo) {
		return mNodeActionNode[nodeNo];
	}

	private Vector3 GetPosition_AllSpline(ref int nodeNo, ref float distance) {
		Vector3 originalPos = GetPosition_Line(ref nodeNo, ref distance);
		
		// The splines are evaluated at the path distance with the current segment index; z comes
		// from the straight-line position, since only x and y are splined.
		Vector3 rtnPos = new Vector3( (float)mMathSplineX.GetValue(distance, nodeNo), (float)mMathSplineY.GetValue(distance, nodeNo), originalPos.z );
		
		return rtnPos;
	}
	
	private Vector3 GetPosition_Line(ref int nodeNo, ref float distance) {
		Vector3		distanceVec = new Vector3(0f, 0f, 0f);
		
		if( LoadCheck == false ) {
			return new Vector3(0f, 0f, 0f);
		}
		
		int idxA = nodeNo;
		int idxB = nodeNo + 1;
		
		if( mNodePointList.Count <= idxB ) {
			return distanceVec;
		}
		
		distanceVec = mNodePointList[idxB]-mNodePointList[idxA];
		float checkDist = Vector3.Distance(mNodePointList[idxA], mNodePointList[idxB]);
		
		// Fraction of the way along segment A to B; with A at distance 10 and a 15-unit segment,
		// distance 16 gives 0.4.
		float distResult = ((distance - mNodeDistanceFromStart[idxA])/checkDist);
		distanceVec = distanceVec*distResult + mNodePointList[nodeNo];
		
		return distanceVec;
	}

	private Vector3 GetPosition_Line(ref int nodeNo, ref float distance, ref int waitcount) {
		// While a wait is pending the position stays fixed on the current node.
		if( waitcount > 0 ) {
			return mNodePointList[nodeNo];
		}

		return GetPosition_Line(ref nodeNo, ref distance);
	}
	
	private Vector3 GetPosition_Line(ref int nodeNo, ref float distance, ref float waittime) {
		if( waittime > 0f ) {
			return mNodePointList[nodeNo];
		}

		return GetPosition_Line(ref nodeNo, ref distance);
	}

//--------------------------------------

	private void SettingNodeLength2() {
		Setting_NodePosition(ref mNodePointList, ref mNodeWaitCount, ref mNodeSpeedRate, ref mNodeJumpNode, ref mNodeActionNode );
	
		mSumNodeDistance = 0.0f;
		mNodeDistanceFromStart.Add(mSumNodeDistance);
	
		// Positions (0,0), (3,4) and (3,10) give cumulative distances 0, 5 and 11 and a total of
		// 11.
		for( int count = 1 ; count < mNodePointList.Count ; count++ ) {
			Vector3 dist = mNodePointList[count];
			Vector3 prev = mNodePointList[count-1];
		
			mSumNodeDistance += Vector3.Distance(prev, dist);
			mNodeDistanceFromStart.Add(mSumNodeDistance);
		}
	}
	
	private void SettingAllNodeSpline() {
		double[] xPos = new double[mNodePointList.Count];
		double[] yPos = new double[mNodePointList.Count];
		double[] distNode = new double[mNodePointList.Count];
		
		for( int count = 0 ; count < mNodePointList.Count ; count++ ) {
			distNode[count] = mNodeDistanceFromStart[count];
			xPos[count] = mNodePointList[count].x;
			yPos[count] = mNodePointList[count].y;
		}
		
		mMathSplineX.SettingSpline( mNodePointList.Count
		                			, distNode
		                			, xPos
		);
		
		mMathSplineY.SettingSpline( mNodePointList.Count
		                			, distNode
		                			, yPos
		);
	}
	
	public bool CheckLoad_NodePositionData() {
		if( LoadCheck == false ) {
			return false;
		}
		
		return true;
	}
	
	public Vector3 GetNodePosition(int No) {
		return mNodePointList[No];
	}

	/// <summary>
	/// Keeps the overshoot past the start node when switching nodes; with the start node at 40, the
	/// target at 10 and dist 45, dist becomes 15, still 5 past the new node.
	/// </summary>
	public void JumpNode( ref int stNode, int tagNode, ref float dist ) {
		float tagNodeLong = mNodeDistanceFromStart[tagNode];
		float stNodeLong = mNodeDistanceFromStart[stNode];

		dist = dist - (stNodeLong - tagNodeLong);
		
		stNode = tagNode;
	}

	private void OutputLog_AllNodeLine() {
		for( int count = 0 ; count < NodeNameList.Count ; count++ ) {
			Debug.Log(NodeNameList[count]);
		}
	}

	private	void Setting_NodePosition(ref List<Vector3> nodeList, ref List<int> waitCount, ref List<float> speedRate, ref List<int> jumpNode, ref List<bool> actionNode) {
		for( int count = 0 ; count < NodeNameList.Count ; count++ ) {
			// Nodes are children found by name in NodeNameList order and stored in world space.
			Transform		trans = transform.Find(NodeNameList[count]);
			Vector3			pos = trans.position;

			nodeList.Add(pos);
		
			NodeParameter param = trans.GetComponent<NodeParameter>();
			// A node without parameters gets wait 0, speed rate 1, no jump and no action, the same
			// defaults NodeParameter carries.
			if( param == null ) {
				waitCount.Add(0);
				speedRate.Add(1f);
				jumpNode.Add(-1);
				actionNode.Add(false);
			}
			else {
				waitCount.Add(param.WaitCount);
				speedRate.Add(param.SpeedRate);
				jumpNode.Add(param.JumpNodeNo);
				actionNode.Add(param.ActionFlag);
			}
		}
	}

//--------------------------------

}

}
