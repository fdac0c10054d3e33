/*
 * Lets the user drag a map background over a 6-by-4 grid of cells and snaps it to a start cell on
 * release. Awake builds the cell-centre tables and reads the base scale. SetMapBGSize then shows,
 * resizes and positions the map and sets the drag limits. The mouse handlers carry lastPoint from
 * press to drag, clamp dragging to those limits, and on release pick the cell under the map's left
 * and bottom edges; GetPoint returns that cell and hides the object.
 */
using UnityEngine;

public class SelectMapBG : MonoBehaviour {

	private int map_DatumPoint_X;	// 1~4  基準点はマップテンプレの始点の座標が入る
	private int map_DatumPoint_Y;	// 1~4  基準点はマップテンプレの始点の座標が入る
	void Awake()
	{
		for( int i = 0; i < point_x.Length; i++ )
		{
			// Cell i is centred at base + move*(2i-1), so cells are 2*move wide; for x, i=0 gives
			// -51 and i=1 gives -34.
			point_x[i] = statard_x + move_x * ((2*i)-1);
		}
		for( int i = 0; i < point_y.Length; i++ )
		{
			point_y[i] = statard_y + move_y * ((2*i)-1);
		}

		this.rate_x = this.transform.localScale.x;
		this.rate_y = this.transform.localScale.z;
	}
	
	public int		GetPointX()
	{
		return this.map_DatumPoint_X;
	}

	public int		GetPointY()
	{
		return this.map_DatumPoint_Y;
	}
	
	
	//指定点の配置完了時にアクティブ状態をオフにて不要な描画データを抑制
	public POINT	GetPoint()
	{
		// Reading the point also hides the background.
		this.gameObject.SetActive( false );
		return new POINT( this.map_DatumPoint_X, this.map_DatumPoint_Y );
	}

	public void SetPoint(POINT point)
	{
		this.map_DatumPoint_X = point.x;
		this.map_DatumPoint_Y = point.y;
	}


	public void	InitStartPoint()
	{
		this.map_DatumPoint_X = 0;
		this.map_DatumPoint_Y = 0;
	}
	
	//表示サイズ・画像処理用
	//大きさによって指定点を移動可能領域を広げている
	private int map_width = 1;
	private int map_height = 1;
	public void SetMapBGSize( int width, int height )
	{
		//このタイミングで表示する
		this.gameObject.SetActive( true );
		
		this.map_width = width;
		this.map_height = height;
		//デフォルト
		this.transform.localScale = new Vector3( this.rate_x * width, this.transform.localScale.y,  this.rate_y * height);

		// The centred position becomes the lower clamp and its mirror about zero the upper clamp;
		// for example width 2 gives min_x -34 and max_x 34.
		this.transform.position = new Vector3( this.statard_x + this.move_x * (width-1), this.statard_y + this.move_y * (height-1), this.transform.position.z );
				
		//幅と高さを確認
		this.min_x = this.transform.position.x;	this.min_y = this.transform.position.y;
		this.max_x = -this.min_x;				this.max_y = -this.min_y;

		// Places the map so that the left edge computed in OnMouseUp equals the datum cell's
		// point.
		this.transform.position = new Vector3( this.point_x[ this.map_DatumPoint_X ] + this.move_x * this.map_width ,this.point_y[ this.map_DatumPoint_Y ] + this.move_y * this.map_height , this.transform.position.z );
	}

	//ｘ　0　～　5
	//セル状の配置位置
	private readonly float statard_x = -42.5f;
	private readonly float statard_y = -28.5f;
	private readonly float move_x = 8.5f;
	private readonly float move_y = 9.5f;
	private float[] point_x = new float[6];
	private float[] point_y = new float[4];
	

	//カメラとの関係上左下をマイナスと設定
	private Vector3 lastPoint = Vector3.zero;
	private float min_x;
	private float max_x;
	private float min_y;
	private float max_y;

	//状態遷移時取得不要な物
	private float rate_x = 0f;
	private float rate_y = 0f;
	
	//左クリック
	void OnMouseDown() 
	{
		this.lastPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 80f) );
	}
	
	void OnMouseUp()
	{
		//画面上left基準の位置で判定できるように補正する
		float left_x = this.transform.position.x - map_width * this.move_x;
		float left_y = this.transform.position.y - map_height * this.move_y;
		
		//スタート地点の確認
		for( int i = 0; i < this.point_x.Length; i++ )
		{
			if( this.point_x[i] - this.move_x <= left_x
			 && left_x < this.point_x[i] + this.move_x )
			{
				this.map_DatumPoint_X = i;
				break;
			}
		}
		for( int i = 0; i < this.point_y.Length; i++ )
		{
			if( this.point_y[i] - this.move_y <= left_y
				&& left_y < this.point_y[i] + this.move_y )
			{
				this.map_DatumPoint_Y = i;
				break;
			}
		}
		//確認した結果から配置位置を修正する
		this.transform.position = new Vector3( this.point_x[ this.map_DatumPoint_X ] + this.move_x * this.map_width ,this.point_y[ this.map_DatumPoint_Y ] + this.move_y * this.map_height , transform.position.z );
	}
	
	//左クリックホールド中
	void OnMouseDrag()
	{
		Vector3 point = Camera.main.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, 80f ) );
		Vector3 diff = point - this.lastPoint;
		this.lastPoint = point;
		// Moves of 0.1 units or less are ignored, but lastPoint still advances.
		if( Vector3.Magnitude( diff ) > 0.1f )
		{
			this.transform.position += new Vector3( diff.x, diff.y, 0 );
			//画面範囲内で押さえる
			if( this.transform.position.x <= this.min_x )
			{
				this.transform.position = new Vector3( this.min_x, this.transform.position.y, this.transform.position.z );
			}
			if( this.transform.position.x >= this.max_x )
			{
				this.transform.position = new Vector3( this.max_x, this.transform.position.y, this.transform.position.z );
			}
			if( this.transform.position.y <= this.min_y )
			{
				this.transform.position = new Vector3( this.transform.position.x, this.min_y, this.transform.position.z ); ;
			}
			if( this.transform.position.y >= this.max_y )
			{
				this.transform.position = new Vector3( this.transform.position.x, this.max_y, this.transform.position.z ); ;
			}
		}
	}
}
