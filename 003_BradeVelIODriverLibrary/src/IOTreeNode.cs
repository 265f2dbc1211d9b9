using System;
using System.Collections.Generic;
using System.Collections;

namespace BradeVel.IODriver.Library
{
	/// <summary>
	/// IOツリーのノードを表すクラスです。
	/// </summary>
	public class IOTreeNode
	{
		/// <summary>
		/// ツリーから同階層のノードを集めて配列にします。
		/// level が 0 のときは rootノード自身を配列にして返します。
		/// </summary>
		/// <param name="root">ツリーの起点</param>
		/// <param name="level">階層を表します。　0は root 自身を返す　1は rootの子、以降は子の子、、</param>
		/// <returns></returns>
		public static IOTreeNode[] GetSiblings(IOTreeNode root, int level)
		{
			// Level 0 wraps the root in a one-element array so that the recursion below always has
			// an array to iterate.
			if ( level == 0 )
			{
				IOTreeNode[] nodes = new IOTreeNode[ 1 ];
				nodes[ 0 ] = root;
				return nodes;
			}
			
			if ( level == 1 )
			{
				// Returns the live children array rather than a copy, and it is null when the root
				// has no children yet.
				return root.children;
			}
			
			// 一階層前の全ノードを取得し、各ノードのChildrenをひとつのArrayListに蓄積
			// 配列にして反す
			ArrayList array = new ArrayList();
			// Builds level n by gathering the children of every node at level n-1; for level 3 it
			// walks root, then the children, then the grandchildren, and returns only the last
			// set. A leaf above the requested level (null children) adds no nodes.
			foreach ( IOTreeNode node in GetSiblings( root, level - 1 ) ?? new IOTreeNode[ 0 ] )
			{
				if ( node.children != null )
					array.AddRange( node.children );
			}
			
			return array.ToArray( typeof ( IOTreeNode ) ) as IOTreeNode[];
		}

		/// <summary>
		/// ChainOfData[0] には level は 0 になる
		/// root     = 0
		///   child1 = 1 
		///       child1-1  = 2 
		///   child2 = 1  
		///       child2-1　= 2 
		///       child2-2  = 2 
		///           child2-2-1 = 3 
		/// </summary>
		/// <returns></returns>
		public static IOTreeNode Find(IOTreeNode root, IONodeData[] chainOfData)
		{
			return _Find(root, 0, chainOfData);
		}

		private static IOTreeNode _Find( IOTreeNode node, int level, IONodeData[] chainOfData)
		{
			// One IONodeData per level from root down; a chain of length 3 matches root, a child
			// and a grandchild, and returns the grandchild.
			int level_max = chainOfData.Length;
			// An empty chain, or a walk that goes past its end, yields null.
			if (level_max <= level)
				return null;
			
			// check data.
			if ( node.Data.Index == chainOfData[ level ].Index )
			{
				if ( level_max - 1 == level ) // at last level
				{
					// return this node.
					return node;
				}

				// recursive. A leaf (null children) before the last level matches nothing.
				if ( node.children == null )
					return null;
				foreach ( IOTreeNode childNode in node.children )
				{
					IOTreeNode ret =_Find( childNode, level + 1, chainOfData );
					if ( ret != null )
						return ret;
				}
			}

			return null;
		}

		public static IOTreeNode Find( IOTreeNode root, int tag)
		{
			// Searches the root itself as well as every descendant, in pre-order by level, and
			// returns the first node whose Tag matches; because the default Tag is 0, searching
			// for 0 can match an untagged node.
			foreach ( IOTreeNode node in root.DescendingNodes )
			{
				if ( node.Tag == tag )
					return node;
			}
			return null;
		}
		private int level;
		private IONodeData data;
		private IOTreeNode parent;
		private IOTreeNode[] children;
		private int tag;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="parent">親ノードを指定します。nullを指定するとrootノードとなります。</param>
		public IOTreeNode(IOTreeNode parent)
		{
			// Going through the setter sets level from the parent at construction time.
			Parent = parent;
		}
		
		/// <summary>
		/// 階層を表します。最上位の階層は 0　となります。
		/// </summary>
		public int Level
		{
			get
			{
				return level;
			}
		}
		public IONodeData Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}
		public IOTreeNode Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
				// The level is copied once from the parent, so re-parenting a node does not update
				// the levels of its existing descendants.
				level = value != null ? value.level + 1 : 0;
			}
		}
		public IOTreeNode[] Children
		{
			get
			{
				return children;
			}
			set
			{
				children = value;
			}
		}

		/// <summary>
		/// ツリーの検索に利用するための、整数です。
		/// ユーザは、自由に利用して構いません。既定値は 0　です。
		/// </summary>
		public int Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// 子ノードのTagを配列で取得します。
		/// </summary>
		public int[] ChildTags
		{
			get
			{
				// A node with no children gives an empty array instead of null.
				if (children == null)
				{
					return new int[0];
				}
				
				ArrayList tags = new ArrayList();
				foreach ( IOTreeNode child in Children )
				{
					tags.Add( child.Tag );
				}
				
				return tags.ToArray( typeof( int ) ) as int[];
			}
		}
		
		/// <summary>
		/// Dataの一覧を取得します。rootを最上位の階層としています。
		/// </summary>
		public IONodeData[] ChainOfData
		{
			get
			{
				ArrayList list = new ArrayList();
				IOTreeNode node = this;
				// Walks up to the root and then reverses, so element 0 is the root's data and the
				// last element is this node's data, which is the form Find expects.
				do 
				{
					list.Add( node.Data );
					node = node.parent;
				} while ( node != null );
				list.Reverse();
				
				return list.ToArray( typeof( IONodeData ) ) as IONodeData[];
			}
		}

		/// <summary>
		/// 子孫ノードのリストを取得します。(自身を含む)
		/// </summary>
		public IOTreeNode[] DescendingNodes
		{
			get
			{
				ArrayList list = new ArrayList();
				// The node itself comes first; after it, each node's whole child array is added
				// before any grandchildren, so the order is not strict depth-first.
				list.Add( this );
				AddChildToList( list, this );

				return list.ToArray( typeof( IOTreeNode ) ) as IOTreeNode[];
			}
		}

		private void AddChildToList( ArrayList list, IOTreeNode node )
		{
			if ( node.children == null )
				return;

			list.AddRange( node.children );

			foreach ( IOTreeNode child in node.children )
			{
				AddChildToList( list, child );
			}

		}

		/// <summary>
		/// 子ノードを増やします。
		/// </summary>
		/// <param name="child"></param>
		public void AddChild( IOTreeNode child )
		{
			// Copies into a new array on every add, so a reference obtained earlier from Children
			// keeps the old contents.
			ArrayList nChildren = children != null ? new ArrayList( children ) : new ArrayList();
			nChildren.Add( child );

			children = nChildren.ToArray( typeof ( IOTreeNode ) ) as IOTreeNode[];
		}

		/// <summary>
		/// 指定したIDを持つ子ノードを削除します。
		/// </summary>
		/// <returns>削除に成功すれば true</returns>
		public bool RemoveChild( int id )
		{
			// children is null until AddChild or the Children setter assigns it: nothing to remove.
			if ( children == null )
				return false;

			ArrayList nChildren = new ArrayList();
			foreach ( IOTreeNode child in children )
			{
				// Removes every child with a matching ID, not only the first.
				if ( child.Data.ID != id )
				{
					nChildren.Add( child );
				}
			}

			// An unchanged count means no child had the ID, and the array is left as it was.
			if ( nChildren.Count == children.Length )
				return false;

			children = nChildren.ToArray( typeof ( IOTreeNode ) ) as IOTreeNode[];
			return true;
		}


		/// <summary>
		/// 子ノードを親ノードからを検索します。
		/// </summary>
		/// <param name="id">子ノードのIDを指定します。</param>
		/// <returns>子ノードを返します。見つからない場合ば null を返します。</returns>
		public IOTreeNode FindChild( int id )
		{
			// Compares by Data.ID, whereas Find compares by Index; a node with no children finds none.
			if ( children == null )
				return null;
			foreach ( IOTreeNode child in children )
			{
				if ( child.Data.ID == id )
				{
					return child;
				}
			}
			return null;
		}

	}
}
