/*
 * Moves an object along a spline route held by a NodeManager2: Init takes the manager from the
 * route object and snaps the object to its position. Each Update sets the position from the
 * accumulated distance and advances that distance. When the node index has changed, it applies the
 * node's speed rate and wait time. The object is destroyed at the route's end or when the distance
 * goes negative. mPrevNodeNo is updated last, so the node checks compare against the previous
 * frame's node.
 */
using UnityEngine;
using System;

namespace TestEnemy
{
    public class MoveCharacter : MonoBehaviour 
    {
        private bool mRouteOutFlag = false;
        private MakeSpline.NodeManager2 mNodeManager;
        private int mPrevNodeNo = 0;
        private int mNodeNo = 0;
        private float moveSpeed = 50f;//ゲームでの初期スピードを指定
        private float mMoveSpeedRate = 1.0f;
        private float mDistance = 0;
        private float mWaitTime = 0.0f;
        private bool mDieFlag = false;

        void Start()
        {

        }

        public void Init(ref GameObject routeObject)
        {
            mNodeManager = routeObject.transform.GetComponent<MakeSpline.NodeManager2>();
            MoveObject_Route();
        }

        /// <summary>
        /// Nothing moves while time is stopped or before Init has supplied a route.
        /// </summary>
        void Update()
        {
            if (Time.timeScale <= 0.0f)
            {
                return;
            }
            // ルートが登録されていなかったら移動しない
            if (mNodeManager == null) 
            {
                return;
            }
            
			MoveObject_Route();
            MoveObject_RouteOut();
			MoveDistance();
            MoveEndCheck();
			UpdatePrevNodeNo();
            DieEffect();
        }

        /// <summary>
        /// Sets the flag that makes DieEffect blink the renderer every frame, and spawns a point
        /// effect under the same parent.
        /// </summary>
        void Die()
        {
			mDieFlag = true;
			GameObject prefab = Resources.Load("Object/TestGetPointNum/ItemGet_Point") as GameObject;
            GameObject test = Instantiate(prefab) as GameObject;
            test.transform.parent = this.transform.parent;
            test.GetComponent<StringEffect.NumString_GetCoin>().OnCreate(1234567, this.transform.position);
        }
        // 消滅エフェクト
		bool mVisible = false;
		void DieEffect()
        {
			if( !mDieFlag ) {
				return;
			}
			GetComponent<MeshRenderer>().enabled = mVisible;
			mVisible = !mVisible;
		}

		void UpdatePrevNodeNo()
        {
			mPrevNodeNo = mNodeNo;
		}
		
		void MoveObject_Route()
        {
            if (mRouteOutFlag)
            {
                return;
            }

            Vector3 position = mNodeManager.GetPosition(ref mNodeNo, ref mDistance, ref mWaitTime);

            this.transform.position = position;
        }
		
		void MoveObject_RouteOut()
        {
			if( !mRouteOutFlag ) {
				return;
			}
		}

		/// <summary>
		/// Both the wait and the distance are scaled by 1/0.1, that is ten units per second.
		/// Example: a speed of 50 at 1/60 s with rate 1 adds about 8.3 per frame, and a wait of 10
		/// lasts one second.
		/// </summary>
		void MoveDistance()
		{
			if( mWaitTime > 0.0f ) {
				mWaitTime -= Time.deltaTime / 0.1f;
				return;
			}
			mDistance += moveSpeed * Time.deltaTime / 0.1f * mMoveSpeedRate;
			mNodeManager.NodeCheck( ref mNodeNo, ref mDistance);
			nodeSpeedRateCheck();
			nodeWaitCheck();
			nodeJumpCheck();
		}
		
		void MoveEndCheck()
		{
            // ゴール地点に到達したら削除
			if (mNodeManager.MoveEndCheck(ref mNodeNo))
			{
                GameObject.Destroy(this.gameObject);
			}

            // 移動で戻る方向が終着地点
            if (mDistance < 0.0f)
            {
                GameObject.Destroy(this.gameObject);
            }
		}

		void nodeSpeedRateCheck()
		{
			if( mPrevNodeNo == mNodeNo ) {
				return;
			}
            mMoveSpeedRate = mNodeManager.GetNodeSpeedRate(ref mNodeNo);
		}
		void nodeWaitCheck()
		{
			if( mPrevNodeNo == mNodeNo ) {
				return;
			}
            mWaitTime = mNodeManager.GetNodeWaitTime(ref mNodeNo);
        }

		void nodeJumpCheck()
		{
			if( mPrevNodeNo == mNodeNo ) {
				return;
			}
		}

	}
}
