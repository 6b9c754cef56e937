/*
 * Wraps MathMethod_Spline behind a point-count interface. SettingSpline builds a fresh solver from
 * the point arrays, GetValue forwards evaluation, and Release drops the solver. Evaluating before
 * setup or after release logs an error and returns 0.
 */
using UnityEngine;

namespace GmMath
{
	//=============================================================
	//各スプライン計算クラスを呼び出すスプライン管理クラス
	//=============================================================
    public class MathSpline
    {
        private double sp;
        private double x1;
        private double y1;
        private int n;

        private MathMethod_Spline mathMethod_Spline;




        //スプラインライン初期化
        public void SettingSpline(int nodenum, double[] arrayX, double[] arrayY)
        {
            mathMethod_Spline = new MathMethod_Spline();
            // The solver takes the number of intervals, which is one less than the number of
            // points; for example, 4 points give 3 intervals.
            mathMethod_Spline.Setting(nodenum - 1, ref arrayX, ref arrayY);
        }


        //解放処理
		public void Release()
		{
			if( this.mathMethod_Spline != null ) {
	            this.mathMethod_Spline.Release();
			}
           	this.mathMethod_Spline = null;
        }


        //数値の取得
        public double GetValue(double paramx)
        {
			// This guard covers both never calling SettingSpline and calling it after Release.
			if( this.mathMethod_Spline == null ) {
                Debug.LogError( "mathMethod_Spline == null!!" );
                return 0.0;
            }
			return this.mathMethod_Spline.GetValue(paramx);
        }
        public double GetValue(double paramx, int nodeNo)
        {
			if( this.mathMethod_Spline == null ) {
                Debug.LogError( "mathMethod_Spline == null!!" );
                return 0.0;
            }
			return this.mathMethod_Spline.GetValue(paramx, nodeNo);
        }
    }
}
