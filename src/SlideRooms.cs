/*
 * Holds fixed room-slide patterns for each grid size and turns a chosen pattern into SildeData
 * entries. The constructor fills a 6 by 4 table indexed by width minus 1 and height minus 1. Each
 * cell holds two patterns of "room,letter,number" strings, and each pattern has width times height
 * entries. GetSlide either picks a pattern at random and reports its index, or uses an index it is
 * given. It then splits each string into roomNumber, slideDirection and waitFrame, so the same
 * pattern can be rebuilt later from that index.
 */
using System ;



public class SlideRooms 
{

	/// <summary>
	/// A 6 by 4 rectangular array whose cells are jagged arrays of patterns, each pattern being an
	/// array of comma-separated entry strings.
	/// </summary>
	string[ , ][ ][ ] slideArray = new string[ 6 , 4 ][ ][ ] ;

	public SlideRooms( )
	{
		InitSildeData() ;	
	}

	/// <summary>
	/// 슬라이드 방 데이타 리턴.
	/// </summary>
	public SildeData [ ] GetSlide(int width,int hegint,out int getSlideType)
	{
		int first = width - 1 ;
		int second = hegint - 1 ;
		

		// A new generator seeded from the clock on every call; two calls within the same tick get
		// the same seed and pick the same pattern.
		System.Random ran = new System.Random( (int)System.DateTime.Now.Ticks) ;
		getSlideType = ran.Next( 0 , slideArray[first,second].Length ) ;

		// Example: width 3, height 2 reads slideArray[2,1], so the result has 6 entries.
		string[ ] slideReadData = slideArray[first,second][getSlideType] ;
		SildeData [ ] getSildeData = new SildeData[slideReadData.Length] ;
		
		for( int i = 0 ; i < slideReadData.Length ; i++ )
		{
			// Each string must have at least three comma-separated parts, or the readData[2]
			// access throws; "4,D,1" gives room 4, direction "D" and wait 1.
			string[ ] readData = slideReadData[i].Split(',');
			
			getSildeData[i].roomNumber = 0 ;
			// If parsing fails, TryParse leaves the field at 0.
			int.TryParse(readData[0],out getSildeData[i].roomNumber) ;
			getSildeData[i].slideDirection = readData[1] ;
			getSildeData[i].waitFrame = 0 ;
			int.TryParse(readData[2],out getSildeData[i].waitFrame ) ;
		}		
		return getSildeData ;

	}


	/// <summary>
	/// 슬라이드 방 데이타 리턴.
	/// </summary>
	public SildeData [ ] GetSlide(int width,int hegint,int slideType)
	{
		int first = width - 1 ;
		int second = hegint - 1 ;
				
		string[ ] slideReadData = slideArray[first,second][slideType] ;
		SildeData [ ] getSildeData = new SildeData[slideReadData.Length] ;
		
		for( int i = 0 ; i < slideReadData.Length ; i++ )
		{
			string[ ] readData = slideReadData[i].Split(',');
			
			getSildeData[i].roomNumber = 0 ;
			int.TryParse(readData[0],out getSildeData[i].roomNumber) ;
			getSildeData[i].slideDirection = readData[1] ;
			getSildeData[i].waitFrame = 0 ;
			int.TryParse(readData[2],out getSildeData[i].waitFrame ) ;
		}		
		return getSildeData ;
	}




	/// <summary>
	/// Must run before either GetSlide, which the constructor ensures. Every one of the 24 cells is
	/// filled. For sizes such as 4 by 4, 5 by 3, 5 by 4 and 6 by 3, both patterns are identical, so
	/// the random pick makes no difference there.
	/// </summary>
	void InitSildeData()
	{
		slideArray[0,0] = new string[2][] ;
		slideArray[0,0][0] = new string[ 1 ]{ "1,D,5" } ;
		slideArray[0,0][1] = new string[ 1 ]{ "1,U,5" } ;

		slideArray[0,1] = new string[2][] ;
		slideArray[0,1][0] = new string[ 2 ]{ "2,D,1","1,U,1" } ;
		slideArray[0,1][1] = new string[ 2 ]{ "2,R,1","1,L,1" } ;

		slideArray[0,2] = new string[2][] ;
		slideArray[0,2][0] = new string[ 3 ]{ "3,D,1" ,"1,U,5","2,R,1"} ;
		slideArray[0,2][1] = new string[ 3 ]{ "1,L,5" ,"2,R,5","3,L,5"} ;

		slideArray[0,3] = new string[2][] ;
		slideArray[0,3][0] = new string[ 4 ]{ "4,D,1" ,"1,U,5","3,R,1","2,L,5"} ;
		slideArray[0,3][1] = new string[ 4 ]{ "4,R,5" ,"3,L,5","2,R,5","1,L,5"} ;

		slideArray[1,0] = new string[2][] ;
		slideArray[1,0][0] = new string[ 2 ]{ "1,D,1" ,"2,L,1"} ;
		slideArray[1,0][1] = new string[ 2 ]{ "1,R,1" ,"2,L,1"} ;


		slideArray[1,1] = new string[2][] ;
		slideArray[1,1][0] = new string[ 4 ]{ "3,R,5" ,"4,D,5","2,L,5","1,U,5"} ;
		slideArray[1,1][1] = new string[ 4 ]{ "4,D,1" ,"2,U,5","3,D,1","1,U,1"} ;

		slideArray[1,2] = new string[2][] ;
		slideArray[1,2][0] = new string[ 6 ]{ "5,R,1" ,"3,R,1","1,R,5","2,L,1","4,L,1","6,L,1"} ;
		slideArray[1,2][1] = new string[ 6 ]{ "1,R,1" ,"2,L,5","3,R,1","4,L,5","5,R,1","6,L,1"} ;

		slideArray[1,3] = new string[2][] ;
		slideArray[1,3][0] = new string[ 8 ]{ "2,U,5" ,"1,U,5","3,R,5","5,R,5","7,D,5","8,D,5","6,L,5","4,L,5"} ;
		slideArray[1,3][1] = new string[ 8 ]{ "1,R,1" ,"2,L,5","3,R,1","4,L,5","5,R,1","6,L,5","7,R,1","8,L,5"} ;

		
		slideArray[2,0] = new string[2][] ;
		slideArray[2,0][0] = new string[ 3 ]{ "1,D,5" ,"2,U,5","3,D,5"} ;
		slideArray[2,0][1] = new string[ 3 ]{ "1,R,1" ,"3,L,5","2,U,1"} ;
		slideArray[2,1] = new string[2][] ;
		slideArray[2,1][0] = new string[ 6 ]{ "4,D,1" ,"5,D,1","6,D,5","1,U,1","2,U,1","3,U,1"} ;
		slideArray[2,1][1] = new string[ 6 ]{ "4,R,5" ,"6,L,5","1,R,5","3,L,5","5,D,5","2,U,5"} ;
		
		slideArray[2,2] = new string[2][] ;
		slideArray[2,2][0] = new string[ 9 ]{ "5,U,5", "4,R,5","7,R,5","8,D,5","9,D,5","6,L,5","3,L,5","2,U,5","1,U,5"} ;
		slideArray[2,2][1] = new string[ 9 ]{ "5,L,5", "8,R,5","2,L,5","1,R,5","9,L,5","7,R,5","6,L,5","4,R,5","3,L,5"} ;
		
		slideArray[2,3] = new string[2][] ;
		slideArray[2,3][0] = new string[ 12 ]{ "8,L,5" ,"5,U,5", "4,R,5","7,R,5","10,D,5","11,D,5","12,D,5","9,L,5","6,L,5","3,L,5","2,U,5","1,U,5"} ;
		slideArray[2,3][1] = new string[ 12 ]{ "8,D,5" ,"5,U,5", "7,R,1","6,L,5","4,R,1","9,L,5","10,D,1","3,U,5","1,U,1","12,D,5","11,D,5","2,U,5"} ;
		
		
		slideArray[3,0] = new string[2][] ;
		slideArray[3,0][0] = new string[ 4 ]{ "1,R,1" ,"4,L,5","2,D,5","3,U,5"} ;
		slideArray[3,0][1] = new string[ 4 ]{ "1,D,5" ,"2,U,5","3,D,5","4,U,5"} ;
		
		slideArray[3,1] = new string[2][] ;
		slideArray[3,1][0] = new string[ 8 ]{ "5,R,1" ,"8,L,1","1,R,1","4,L,5","6,D,1","7,D,1","2,U,1","3,U,1"} ;
		slideArray[3,1][1] = new string[ 8 ]{ "1,U,1" ,"8,D,5","2,U,1","7,D,5","3,U,1","6,D,5","4,U,1","5,D,1"} ;
		
		slideArray[3,2] = new string[2][] ;
		slideArray[3,2][0] = new string[ 12 ]{ "2,R,1" ,"3,L,5","6,R,1","7,L,5","10,R,1","11,L,5","1,R,1","4,L,5","5,R,1","8,L,5","9,R,1","12,L,0"} ;
		slideArray[3,2][1] = new string[ 12 ]{ "7,U,5" ,"6,U,5","5,R,5","9,R,5","10,D,5","11,D,5","12,L,5","8,L,5","4,L,5","3,U,5","2,U,5","1,U,5"} ;
		
		slideArray[3,3] = new string[2][] ;
		slideArray[3,3][0] = new string[ 16 ]{ "6,U,5" ,"7,L,5","11,D,5","10,R,5","1,U,5","4,L,5","16,D,5","13,R,5","5,R,5","3,U,5","8,L,5","14,D,5","9,R,5","2,U,5","12,L,5","15,D,5"} ;
		slideArray[3,3][1] = new string[ 16 ]{ "6,U,5" ,"7,L,5","11,D,5","10,R,5","1,U,5","4,L,5","16,D,5","13,R,5","5,R,5","3,U,5","8,L,5","14,D,5","9,R,5","2,U,5","12,L,5","15,D,5"} ;
		
		slideArray[4,0] = new string[2][] ;
		slideArray[4,0][0] = new string[ 5 ]{ "1,D,1" ,"3,D,1","5,D,5","2,U,1","4,U,1"} ;
		slideArray[4,0][1] = new string[ 5 ]{ "5,U,5" ,"4,D,5","3,U,5","2,D,5","1,U,5"} ;
		
		slideArray[4,1] = new string[2][] ;
		slideArray[4,1][0] = new string[ 10 ]{ "6,D,1" ,"1,U,5","7,D,1","2,U,5","8,D,1","3,U,5","9,D,1","4,U,5","10,D,1","5,U,5"} ;
		slideArray[4,1][1] = new string[ 10 ]{ "8,R,1" ,"3,L,5","9,L,1","2,R,5","7,R,1","4,L,5","10,L,1","6,R,5","1,R,1","5,L,5"} ;
		
		slideArray[4,2] = new string[2][] ;
		slideArray[4,2][0] = new string[ 15 ]{ "13,R,5","8,L,5","3,R,5","14,L,5","7,R,5","4,L,5","12,R,5","9,L,5","2,R,5","15,L,5","6,R,5","5,L,5","11,R,5","10,L,5","1,R,5"} ;
		slideArray[4,2][1] = new string[ 15 ]{ "13,R,5","8,L,5","3,R,5","14,L,5","7,R,5","4,L,5","12,R,5","9,L,5","2,R,5","15,L,5","6,R,5","5,L,5","11,R,5","10,L,5","1,R,5"} ;
		
		slideArray[4,3] = new string[2][] ;
		slideArray[4,3][0] = new string[ 20 ]{ "11,D,1" ,"6,U,5","12,D,1","7,U,5","13,D,1","8,U,5","14,D,1","9,U,5","15,D,1","10,U,5","16,D,1","1,U,5","17,D,1","2,U,5","18,D,1","3,U,5","19,D,1","4,U,5","20,D,1","5,U,5"} ;
		slideArray[4,3][1] = new string[ 20 ]{ "11,D,1" ,"6,U,5","12,D,1","7,U,5","13,D,1","8,U,5","14,D,1","9,U,5","15,D,1","10,U,5","16,D,1","1,U,5","17,D,1","2,U,5","18,D,1","3,U,5","19,D,1","4,U,5","20,D,1","5,U,5"} ;
		
		slideArray[5,0] = new string[2][] ;
		slideArray[5,0][0] = new string[ 6 ]{ "3,R,1" ,"4,L,5","2,R,1","5,L,5","1,R,1","6,L,5"} ;
		slideArray[5,0][1] = new string[ 6 ]{ "3,D,1" ,"4,U,5","2,D,1","5,U,5","1,D,1","6,U,5"} ;
		
		slideArray[5,1] = new string[2][] ;
		slideArray[5,1][0] = new string[ 12 ]{ "9,R,1" ,"4,L,5","10,L,1","3,R,5","8,R,1","12,L,5","11,L,1","2,R,5","7,R,1","5,L,5","6,L,1","1,R,5"} ;
		slideArray[5,1][1] = new string[ 12 ]{ "7,D,1" ,"1,U,5","12,D,1","6,U,5","8,D,1","2,U,5","11,D,1","5,U,5","9,D,1","3,U,5","10,D,1","4,U,5"} ;
		
		slideArray[5,2] = new string[2][] ;
		slideArray[5,2][0] = new string[ 18 ]{ "15,R,1","9,R,1","3,R,5","16,L,1","10,L,1","4,L,5","14,R,1","8,R,1","2,R,5","17,L,1","11,L,1","5,L,5","13,R,1","7,R,1","1,R,5","18,L,1","12,L,1","6,L,5"} ;
		slideArray[5,2][1] = new string[ 18 ]{ "15,R,1","9,R,1","3,R,5","16,L,1","10,L,1","4,L,5","14,R,1","8,R,1","2,R,5","17,L,1","11,L,1","5,L,5","13,R,1","7,R,1","1,R,5","18,L,1","12,L,1","6,L,5"} ;
		
		slideArray[5,3] = new string[2][] ;
		slideArray[5,3][0] = new string[ 24 ]{ "21,R,1" ,"15,R,1","9,R,1","3,R,5","22,L,1","16,L,1","10,L,1","4,L,5","20,R,1","14,R,1","8,R,1","2,R,5","23,L,1","17,L,1","11,L,1","5,L,5","19,R,1","13,R,1","7,R,1","1,R,5","24,L,1","18,L,1","12,L,1","6,L,5"} ;
		slideArray[5,3][1] = new string[ 24 ]{ "9,U,1" ,"10,L,1","16,D,1","15,R,1","14,R,5","8,R,5","2,R,5","3,U,5","4,U,5","5,U,5","11,L,5","17,L,5","23,L,5","22,D,5","21,D,5","20,D,5","19,R,5","13,R,1","7,R,1","1,R,1","24,L,1","18,L,1","12,L,1","6,L,5"} ;
	}

}
