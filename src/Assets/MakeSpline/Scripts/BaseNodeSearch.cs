/*
 * Parses the names of this object's direct children into page and sub-number lists, then sorts
 * them so that a subclass can walk the nodes in page order. OnInit rebuilds three parallel lists
 * in this order: load, sort by page, then sort by sub-number within each page. Every reorder goes
 * through NodeChange, which moves the same index in all three lists so that each entry stays
 * aligned with its name. OnRelease clears the lists and nulls them, so OnInit must not be called
 * after it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MakeSpline
{
	public class BaseNodeSearch : MonoBehaviour
	{
		//Root(BaseNodeが付いている)の子供のオブジェクト名を、「ページ番号」「サブNo」に分解し、リストを作成する
		protected List<string>	NodeNameList = new List<string>();
		protected List<int>		NodePageNo = new List<int>();
		/// <summary>
		/// Sub-number parsed from each child name, kept at the same index as NodeNameList and
		/// NodePageNo; it is 0 when the name has no third part.
		/// </summary>
		private List<int>	NodePageObjectNo = new List<int>();
		
		
		
		//初期化
		protected void	OnInit()
		{
			NodeNameList.Clear();
			NodePageNo.Clear();
			NodePageObjectNo.Clear();
			
			// Page sorting must finish first, because the sub-number pass only looks at runs of
			// adjacent entries that share a page.
			LoadPageObjectName();
			SortPageObjectNode();
			SortSubPageNoObjectNode();
		}
		
		
		//解放処理
		protected void	OnRelease()
		{
			if( NodeNameList != null )
			{
				NodeNameList.Clear();
			}
			NodeNameList = null;
			
			if( NodePageNo != null )
			{
				NodePageNo.Clear();
			}
			NodePageNo = null;

			if( NodePageObjectNo != null )
			{
				NodePageObjectNo.Clear();
			}
			NodePageObjectNo = null;
			
		}
		
		//配列情報の読み込み
		private void	LoadPageObjectName()
		{
			string[] Tags = { "@", "%" };
			for( int i = 0; i < this.transform.childCount; i++ )
			{
				NodeNameList.Add( transform.GetChild( i ).name );
				
				// A name such as "Node@3%2" splits into "Node", "3" and "2", giving page 3 and
				// sub-number 2; "Node@3" gives page 3 and sub-number 0.
				string[] SubTag = NodeNameList[i].Split( Tags, System.StringSplitOptions.RemoveEmptyEntries );
				NodePageNo.Add(int.Parse(SubTag[1]));
				if( SubTag.Length <= 2 )
				{
					NodePageObjectNo.Add( 0 );
				}
				else
				{
					NodePageObjectNo.Add( int.Parse( SubTag[ 2 ] ) );
				}
			}
		}
		
		//オブジェクトノードの整列
		private void	SortPageObjectNode()
		{
			
			//生成する時の配列作成
			for( int i = 0; i < NodePageNo.Count; i++ )
			{
				// This is a bubble sort that moves smaller page numbers toward the front. Because
				// equal values are skipped with >=, nodes on the same page keep their child order.
				for( int j = NodePageNo.Count - 1; j > i; j-- )
				{
					if( NodePageNo[j] >= NodePageNo[j - 1] )	continue;
					NodeChange( j, j - 1 );
				}
			}
		}
		
		
		//同じページNoのノードから　
		private void	SortSubPageNoObjectNode()
		{
			//生成する時の配列作成
			string[] Tags = { "@", "%" };
			
			for( int i = 0; i < NodeNameList.Count; i++ )
			{
				string[] SubTag = NodeNameList[i].Split( Tags, System.StringSplitOptions.RemoveEmptyEntries );
				if( SubTag.Length <= 2 )	continue;
				
				//同じNodePageNoなのに、tag名が１つの場合は飛ばす
				//同一ページ
				int		cnt = 1;
				int		j = 0;
				while( true )
				{
					// Counts how many following entries also carry a sub-number and the same page
					// text. For example, with pages 3,3,3,4 starting at i, cnt ends at 3.
					if( NodeNameList.Count <= i + cnt )	break;		//全リストに達したら抜ける
					//次のタグ取得
					string[] NextTag = NodeNameList[i + cnt].Split( Tags, System.StringSplitOptions.RemoveEmptyEntries );
					if( NextTag.Length <= 2 )			break;		//サブNoがないので丸なし
					if( NextTag[1] != SubTag[1] )		break;		//違うページに来たら終わり
					cnt++;
				}
				// Each pass bubbles the smallest sub-number of the run down to index i. The outer
				// loop then re-splits the reordered name at i+1, so repeated passes fully sort the
				// run.
				for( j = i + cnt - 1; j > i; j-- )
				{
					if( NodePageObjectNo[j] >= NodePageObjectNo[j - 1] )	continue;
					NodeChange( j , j - 1 );
				}
			}
		}
		
		//ページ番号とノード名をログ出力する
		private void	OutPutLog()
		{
			//生成する時の配列作成
			for( int i = 0; i < NodePageNo.Count; i++ )
			{
				Debug.Log( NodePageNo[ i ] + ":" + NodeNameList[ i ] );
			}
		}
		
		
		//指定したIndexのオブジェクトを入れ替える
		private void NodeChange( int tagIndex1, int tagIndex2 )
		{
			NodeReplace( NodePageNo, tagIndex1, tagIndex2 );
			NodeReplace( NodeNameList, tagIndex1, tagIndex2 );
			NodeReplace( NodePageObjectNo, tagIndex1, tagIndex2 );
		}
		
		private void NodeReplace( List<string> TagList, int tagIndex1, int tagIndex2 )
		{
			string SettingInNode = TagList[tagIndex1];
			// Removing at tagIndex1 and inserting at tagIndex2 swaps two adjacent items, because
			// NodeChange always passes j and j-1. For example, [a,b] with (1,0) becomes [b,a].
			TagList.RemoveAt( tagIndex1 );
			TagList.Insert( tagIndex2, SettingInNode );
		}
		
		private void NodeReplace( List<int> TagList, int tagIndex1, int tagIndex2 )
		{
			int SettingInNode = TagList[tagIndex1];
			TagList.RemoveAt( tagIndex1 );
			TagList.Insert( tagIndex2, SettingInNode );
		}
    }
}
