using System;
using System.Collections;
using System.Windows.Forms;

namespace SpyCatcher
{
	/// <summary>
	/// Defines a node in SE
	/// </summary>
	public class SystemExplorerNode : TreeNode
	{
		private string filePath;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fullPath">The full path.</param>
		public SystemExplorerNode(string fullPath)
		{
			this.filePath = fullPath;
			// Text shows only the last path segment, so "C:\Windows\notepad.exe" displays as
			// "notepad.exe". A path ending in a separator gives an empty label.
			this.Name = System.IO.Path.GetFileName(this.filePath);
			this.Text = this.Name;
		}

		/// <summary>
		/// Gets the full path for this TreeNode.
		/// </summary>
		public string FilePath
		{
			get
			{
				return this.filePath;
			}
		}
	}

	/// <summary>
	/// Helper object for sorting a SE treeview
	/// </summary>
	public class NodeSorter : IComparer
	{
		/// <summary>
		/// Compare x and y
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <returns>-1 if x < y, 0 if x = y, 1 if x > y</returns>
		public int Compare(Object x, Object y)
		{
			// Both arguments must be TreeNodes, or the Text reads below throw.
			TreeNode tnX = x as TreeNode;
			TreeNode tnY = y as TreeNode;

			// Matching is on Text, so any node labelled "Memory" sorts first. Two such nodes
			// compare equal, which keeps the ordering consistent.
			if (tnX.Text == "Memory")
			{
				if (tnY.Text != "Memory")
				{
					return -1;
				}
				return 0;

			}
			else if (tnY.Text == "Memory")
			{
				if (tnX.Text != "Memory")
				{
					return 1;
				}
				return 0;
			}
			
			// This comparison is case-sensitive and uses the current culture.
			return String.Compare(tnX.Text, tnY.Text);
		}
	}


	/// <summary>
	/// Defines a node in SE that is a process type 
	/// </summary>
	public class SystemExplorerProcNode : SystemExplorerNode
	{
		uint procId = 0; // process ID

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fullPath">The full path.</param>
		/// <param name="id">The process' ID</param>
		public SystemExplorerProcNode(string fullPath, uint id) : base(fullPath)
		{
			this.procId = id;
		}

		/// <summary>
		/// Gets the process ID for this node
		/// </summary>
		public uint ProcId
		{
			get
			{
				return this.procId;
			}
		}

	}
}
