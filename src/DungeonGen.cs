/*
 * Builds a flat grid mesh on this object's MeshFilter at start: a 10 by 10 grid of 5-unit square
 * cells in the xz plane. Each cell is stored as four corners and then expanded into two triangles
 * with their own vertices, so the triangle indices simply count up.
 */
using UnityEngine;
using System.Collections;
public class DungeonGen : MonoBehaviour {

		/// <summary>
		/// List of four-corner arrays, one per cell, filled column by column.
		/// </summary>
		ArrayList dungeon;
		// Use this for initialization
		void Start () {
		
				GenerateNow(20, 10, 10);

		}
		
		void GenerateNow ( int theSeed, int dunWidth, int dunHeight)
		{
		   
				dungeon = new ArrayList();
				for(int iwidth = 0; iwidth < dunWidth; iwidth++)
				{
						for(int iheight = 0; iheight < dunHeight; iheight++)
						{
						   // The corners go around the square starting at its low-x, low-z corner,
						   // and y stays 0.
						   Vector3[] theVerts = new Vector3[4];
						   theVerts[0].x = iwidth*5;
						   theVerts[0].z = iheight*5;
						   theVerts[1].x = (iwidth+1)*5;
						   theVerts[1].z = iheight*5;
						   theVerts[2].x = (iwidth+1)*5;
						   theVerts[2].z = (iheight+1)*5;
						   theVerts[3].x = iwidth*5;
						   theVerts[3].z = (iheight+1)*5;
							dungeon.Add(theVerts);
						}
				}
				
				         
				MeshFilter theFilter = (MeshFilter)GetComponent("MeshFilter");
				
				Mesh theMesh = new Mesh();
				// Six slots per cell: its two triangles, corners 0-1-2 and 0-2-3.
				Vector3[] newVerts = new Vector3[dungeon.Count * 2 * 3];
				int currentVert = 0;
				for(int i = 0; i < dungeon.Count; i++)
				{   
				    Vector3[] cell = (Vector3[])dungeon[i];		
					
				   newVerts[currentVert] = cell[0];
				   currentVert ++;  
				   newVerts[currentVert] = cell[1];
				   currentVert ++;   
				   newVerts[currentVert] = cell[2];
				   currentVert ++;   
				   newVerts[currentVert] = cell[0];
				   currentVert ++;
				   newVerts[currentVert] = cell[2];
				   currentVert ++;
				   newVerts[currentVert] = cell[3];
				   currentVert ++;  
				   
				}

				// The vertices are assigned before the triangles, because Unity checks triangle
				// indices against the current vertex count.
				theMesh.vertices = newVerts;
                // Each vertex fills exactly one triangle slot, so index i points to vertex i; 100
                // cells give 600 vertices and 600 indices.
                int[] tris = new int[newVerts.Length];
                for(int i = 0; i < tris.Length; i++)
                {
                		tris[i] = i;
                }
                
                theMesh.triangles = tris;

                theFilter.mesh = theMesh;
                theFilter.mesh.RecalculateBounds();

		}
}
