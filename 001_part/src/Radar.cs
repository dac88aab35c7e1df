/*
 * Draws radar contacts as one mesh of quads rebuilt every frame. Add and Remove go through the
 * static instance set in Awake. Live entries sit packed in the first count slots of a 32-slot
 * array, and removal swaps the freed slot to the end. Each contact's direction from eye is
 * projected onto this object's axes to place a quad, whose atlas cell comes from its type and
 * whose tint comes from colorTable by party.
 */
using UnityEngine;

[System.Serializable]
public class RadarSymbol 
{
	public Transform contact;
	public RadarType type;
	public eParty party;
}

[System.Serializable]
public class Radar : MonoBehaviour
{
	public Color[] colorTable;
	public Transform eye;
	[System.NonSerialized]
	public static Radar instance;
	
	private RadarSymbol[] symbols;
	private int count;

	private MeshFilter _meshFilter;
	private Renderer _renderer;

	public float insideScale = 3.0f;
	public float scale = 3.0f;	
	public float iconSize = 0.3f; 
	public float radius = 0.8f;

	public void Awake () 
	{
		_renderer = (Renderer)gameObject.GetComponent(typeof(Renderer));
		_meshFilter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
		instance = this;
		symbols = new RadarSymbol[ 32 ];
		count = 0;
	}
	
	public static Transform GetTransform()
	{
		return instance.transform;
	}
	
	public static void Add( GameObject go, int type, eParty party)
	{
		instance.AddNow( go.transform, type, party );
	}
	
	public static void Remove( GameObject go)
	{
        if(!go)
            return;
		instance.RemoveNow( go.transform );
	}
	
	public void AddNow( Transform contact, int type, eParty party )
	{
		// Types are clamped to 0..17, each mapping to a cell of the 5 by 5 icon atlas.
		type = Mathf.Clamp(type, 0, 17 );
		
		// A contact already listed only has its party updated, so adding it twice makes no
		// duplicate.
		for( int i = 0; i < count; i++)
		if ( symbols[i] != null )
		if ( symbols[i].contact == contact )
		{
			symbols[i].party = party;
			return;
		}
		
		// When all 32 slots are in use the new contact is dropped.
		if( count >= symbols.Length ) return;
			
		for( int i = 0; i < symbols.Length; i++)
		{
			if( symbols[i] == null )
			symbols[i] = new RadarSymbol();
			if( symbols[i].contact == null )
			{
				if(i+1 > count)count=i+1;
				symbols[i].contact = contact;
				symbols[i].type = (RadarType)type;
				symbols[i].party = party;
				break;
			}
		}
	}
	
	public void RemoveNow( Transform contact )
	{
		for( int i = 0; i < count; i++)
		if ( symbols[i] != null )
		if ( symbols[i].contact == contact )
		{
			symbols[i].contact = null;
			// The freed entry is swapped with the last live one so every slot below count stays
			// filled; if it already was last, nothing needs moving.
			count--;
			if( i == count ) return;
			RadarSymbol temp =symbols[i];
			symbols[i] = symbols[count];
			symbols[count] = temp;
			
			break;
		}
	}


	public void Update () 
	{
		_renderer.enabled = (count > 0);
		if( count > 0)
		UpdateMesh();
	}

	public void UpdateMesh()
	{
		Vector3[] newVertices = new Vector3[ count * 4 ];
		int[] newTriangles = new int[ count * 6 ];
		Vector2[] newUV = new Vector2[ count * 4 ];
		Color[] newColor = new Color[ count * 4 ];
		float size2 = iconSize / 2;
		Vector3 right = transform.right ;
		Vector3 up = transform.up ;
		Vector3 forward = transform.forward ;
		Vector3 eyePos = eye.position;

		for( int i = 0; i < count; i++ )
		{
		    // A contact destroyed elsewhere is dropped by swapping it past count; the method then
		    // returns without rebuilding, so the mesh changes on the next frame.
		    if(!symbols[i].contact)
		    {
		        RadarSymbol temp = symbols[i];
		        count--;
	            symbols[i] = symbols[count];
	            symbols[count] = temp;
		        return;
		    }
			Vector3 eyeDirection = ( symbols[i].contact.position - eyePos ).normalized;
			float x = Vector3.Dot( right, eyeDirection );
			float y = Vector3.Dot( up, eyeDirection );
			float z = Vector3.Dot( forward, eyeDirection );
			float alpha;
			Vector3 position;
			// Contacts inside the forward cone (z above radius) are scaled by insideScale and fade
			// with the eighth power of radius / z; with radius 0.8 and z 1 that is about 0.168,
			// and minus 0.2 clamps it to 0, so straight-ahead contacts vanish.
			if( z > radius )
			{
				position = new Vector3(x,y, 0) * insideScale;
				alpha = radius / z;
				alpha *= alpha;
				alpha *= alpha;
				alpha *= alpha;
				alpha = Mathf.Max( 0, alpha - 0.2f );
			}
			else
			{
				// Contacts outside the cone are pinned to the rim; a near-zero x and y give no
				// direction to normalize, so it is hidden.
				if( Mathf.Abs(x) + Mathf.Abs(y) > 0.015f )
				{
					position = new Vector3(x,y, 0).normalized * scale;
					alpha = 1;
				}
				else
				{
					position = Vector3.zero;
					alpha = 0;
				}
			}

				//vertices
				int index = i*4;
				newVertices[index] = position + new Vector3(-size2,-size2,0);
				newVertices[index+1] = position + new Vector3(size2,-size2,0);
				newVertices[index+2] = position + new Vector3(size2,size2,0);
				newVertices[index+3] = position + new Vector3(-size2,size2,0);
			//UV - type
				int t = (int)symbols[i].type ;
				// Cells are 0.2 wide: type 7 gives column 2, row 1, an offset of (0.4, 0.2).
				Vector2 uvshif = new Vector2( t % 5, t / 5 ) * 0.2f; //ترتیب درست
				newUV[index] = uvshif + new Vector2(0 , 0);
				newUV[index+1] = uvshif + new Vector2(0.2f , 0);
				newUV[index+2] = uvshif + new Vector2(0.2f , 0.2f);
				newUV[index+3] = uvshif + new Vector2(0 , 0.2f);
			//COLOR - faction
			Color color = colorTable[ (int)symbols[i].party ]*alpha;
			newColor[ index ] = color;
			newColor[ index + 1 ] = color;
			newColor[ index + 2 ] = color;
			newColor[ index + 3 ] = color;
		//TRIANGLES
			index = i * 6;
			newTriangles[ index ] = newTriangles[ index + 3 ] = i * 4;
			newTriangles[ index + 1 ] = 			
			newTriangles[ index + 5 ] = 		 	i*4+2;
			newTriangles[ index + 2 ] = 			i*4+1;
			newTriangles[ index + 4 ] = 			i*4+3;
		}
		
		//MESH
		
		Mesh mesh = _meshFilter.mesh;
		_meshFilter.mesh = null;
		mesh.Clear();
		
		mesh.vertices = newVertices;
		mesh.triangles = newTriangles;
		mesh.uv = newUV;
		mesh.colors = newColor;
		mesh.RecalculateNormals();
		
		_meshFilter.mesh = mesh;
		
	}
}
