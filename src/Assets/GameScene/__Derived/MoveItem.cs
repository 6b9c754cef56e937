/*
 * Pops an item upward and lets it fall: Create places the item and starts it, and each Update
 * changes its velocity by a fixed amount per frame, not scaled by time. The object is destroyed
 * when it drops below y 0 or when GetItem is called.
 */
using UnityEngine;

public class MoveItem : MonoBehaviour
{
    private bool mDisappearFlag = false;
    private bool mStartFlag = false;

    private float mPopMoveVecY = 15.0f;
    private Vector3 pos3;

    public void Create(Vector3 apperpos, bool flag)
    {
        pos3 = apperpos;
        transform.position = pos3;
        GetComponent<MeshRenderer>().enabled = true;
        mStartFlag = true;
    }

    void Update()
    {
        if (Time.timeScale <= 0.0f)
        {
            return;
        }
        if (!mStartFlag)
        {
            return;
        }
        Move();
        CheckDisappear();
    }

    public void GetItem()
    {
        mDisappearFlag = true;
    }
    
    void Move()
    {
        if (mDisappearFlag)
        {
            return;
        }
        // Velocity drops 0.4 per frame until it reaches -20. Example: starting at 15, the item
        // rises for about 38 frames before falling.
        if (mPopMoveVecY > -20.0f)
        {
            mPopMoveVecY -= 0.4f;
        }

        pos3.y += mPopMoveVecY;
        transform.position = pos3;

        if (pos3.y < 0.0f)
        {
            mDisappearFlag = true;
        }
    }

    void CheckDisappear()
    {
        if (!mDisappearFlag)
        {
            return;
        }
        Disappear();
    }

    void Disappear()
    {
        GameObject.Destroy(this.gameObject);
    }
}
