/*
 * Builds a natural cubic spline through a table of x/y points and evaluates it. Setting copies the
 * points and solves a tridiagonal system for each interval's quadratic coefficient r, with r
 * forced to zero at both ends. It then derives the linear coefficient q and the cubic coefficient
 * s. GetValue locates an interval and evaluates y_i + q·dx + r·dx² + s·dx³ with dx measured from
 * that interval's left knot. Setting must run before either GetValue overload.
 */
using UnityEngine;

namespace GmMath
{
	//=============================================================
	//3次スプラインにより値を補間する
	//=============================================================
    public class MathMethod_Spline
    {
        //生成テーブル
        double []	h;
		double []	b;
		double []	d;
		double []	g;
		double []	u;
		double []	r;
		double []	q;
		double []	s;

        //スプラインテーブル
        double[] SpPointAryX;
        double[] SpPointAryY;
		
		//ノード数
		int		NodeNum;
		
		
		
		//セッティング
        public void Setting(int num, ref double[] pointx, ref double[] pointy)
        {
			// num is the number of intervals, so pointx and pointy must hold num+1 entries. The x
			// values must increase so that every h is nonzero.
			NodeNum = num;
			//生成配列
			h = new double[ NodeNum ];
			b = new double[ NodeNum ];
			d = new double[ NodeNum ];
			g = new double[ NodeNum ];
			u = new double[ NodeNum ];
			q = new double[ NodeNum ];
			s = new double[ NodeNum ];
			r = new double[ NodeNum + 1 ];

			//スプラインテーブル
			SpPointAryX = new double[ NodeNum + 1 ];
			SpPointAryY = new double[ NodeNum + 1 ];

			//配列にコピー
			for( int i = 0; i <= NodeNum; i++ ) {
				SpPointAryX[ i ] = pointx[ i ];
				SpPointAryY[ i ] = pointy[ i ];
			}
			
			//配列生成
			for( int i = 0; i < NodeNum; i++ ){
                h[i] = this.SpPointAryX[i + 1] - this.SpPointAryX[i];
            }
			
			// b is the diagonal and d is the right-hand side of the system for the inner knots
			// 1..num-1.
			for( int i = 1; i < NodeNum; i++ ) {
				b[ i ] = 2.0 * ( h[ i ] + h[ i - 1 ] );
				d[ i ] = 3.0
						 * ( ( this.SpPointAryY[ i + 1 ] - this.SpPointAryY[ i + 0 ] ) / h[ i + 0 ]
						 - ( this.SpPointAryY[ i + 0 ] - this.SpPointAryY[ i - 1 ] ) / h[ i - 1 ] );
			}
		
			// This starts forward elimination: g holds the eliminated super-diagonal factors and u
			// the eliminated right-hand side.
			g[1] = h[1] / b[1];
			for( int i = 2; i < NodeNum - 1; i++ ) {
            	g[ i ] = h[ i ] / ( b[ i ] - h[ i - 1 ] * g[ i - 1 ] );
			}
        
        	u[1] = d[1] / b[1];
			for( int i = 2; i < NodeNum; i++ ) {
               	u[ i ] = ( d[ i ] - h[ i - 1 ] * u[ i - 1 ] ) / ( b[ i ] - h[ i - 1 ] * g[ i - 1 ] );
			}
        	
			// Zero r at both ends makes the curve's curvature vanish at the first and last points,
			// which is the natural-spline condition.
			r[ 0 ] = 0.0;
			r[ NodeNum ] = 0.0;
            r[ NodeNum - 1 ] = u[ NodeNum - 1 ];
			
			// Back substitution walks from the second-to-last knot down to knot 1.
			for( int i = NodeNum - 2; i >= 1; i-- ) {
				r[ i ] = u[ i ] - g[ i ] * r[ i + 1 ];
			}
			
			// q is the segment slope corrected by the curvature terms, and s is set so that the
			// second derivative matches r at both ends of the segment.
			for( int i = 0; i < NodeNum; i++ ) {
				q[ i ] = ( this.SpPointAryY[ i + 1 ] 
						  - this.SpPointAryY[ i + 0 ] ) / h[ i ]
						 - h[ i ] * (r[ i + 1 ] + 2.0 * r[ i ]) / 3.0;
            	
				s[ i ] = (r[ i + 1 ] - r[ i ]) / (3.0 * h[ i ]);
        	}
        }

        //解放処理
        public void Release()
        {
			h = null;
			b = null;
			d = null;
			g = null;
			u = null;
			q = null;
			s = null;
			r = null;

			SpPointAryX = null;
			SpPointAryY = null;
        }




        //値の取得
        public double GetValue(double paramx)
        {
            // Picks the first knot to the right of paramx. With knots 0,1,2,3 (NodeNum 3), paramx
            // 1.5 gives interval 1. Values below knot 1 use interval 0, and values at or beyond
            // knot 2 fall through to interval 2, which extrapolates beyond the last point.
            int nodeno = -1;
            for( int i = 1; i < this.NodeNum && nodeno < 0; i++ ) {
                if( paramx < this.SpPointAryX[ i ] ) {
                    nodeno = i - 1;
                }
            }
            if( nodeno < 0 ) {
				nodeno = NodeNum - 1;
            }
            double dltx = paramx - this.SpPointAryX[ nodeno ];
            double ret = SpPointAryY[nodeno]
                         + dltx * (this.q[nodeno]
                         + dltx * (this.r[nodeno]
                         + this.s[nodeno] * dltx));
            return ret;
        }
        //区間を指定して値の取得
        public double GetValue(double paramx, int nodeNo)
        {
            // nodeNo is used as given, so it must be in 0..NodeNum-1.
            int nodeno = nodeNo;
            double dltx = paramx - this.SpPointAryX[nodeno];
            double ret = SpPointAryY[nodeno]
                         + dltx * (this.q[nodeno]
                         + dltx * (this.r[nodeno]
                         + this.s[nodeno] * dltx));
            return ret;
        }
    }
}
