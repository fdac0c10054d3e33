/*
 * Loads a text table of per-animation sound cues for one of two animation models and turns each
 * cue into Unity AnimationEvent objects. The constructor picks a file name under etc/ and ReadFile
 * splits that file into one AniEventInfo per animation. Each AniEventInfo can then build events
 * that call PlaySound with the sound name, converting the stored frame numbers into seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class AniSoundEvent
{
	public enum AnimationModel
	{
		ANN,
		MARIONETTE,
	};
	
	public class AniEventInfo
	{
		public class AniEvent
		{
			public string soundName;
			/// <summary>
			/// Frame numbers are kept as the raw strings from the file and are only parsed when
			/// GetAnimationEvent runs.
			/// </summary>
			public List<string> eventTime = new List<string>();
		}
		
		public string aniName;
		public AniEvent[] aniEvent;
		
		public List<AnimationEvent> GetAnimationEvent()
		{
			List<AnimationEvent> result = new List<AnimationEvent>();
			
			foreach(var eventInfo in aniEvent)
			{
				foreach(var time in eventInfo.eventTime)
				{
					// Frames become seconds at 30 frames per second, so "45" gives 1.5. A
					// non-numeric entry makes float.Parse throw FormatException.
					float frameTime = float.Parse(time);
					frameTime /= 30f;
					
					AnimationEvent aniEvent = new AnimationEvent();
					aniEvent.time = frameTime;
					aniEvent.stringParameter = eventInfo.soundName;
					// Only an object whose component has a PlaySound(AnimationEvent) method, such
					// as AnimationFunction, can receive this event.
					aniEvent.functionName = "PlaySound";

					result.Add(aniEvent);
				}
			}
			
			return result;
		}
	}
	
	string folderName = "etc/";
	public List<AniEventInfo> aniEventList = new List<AniEventInfo>();
	
	public AniSoundEvent(AnimationModel model)
	{
		string FileName = null;
		
		switch(model)
		{
		case AnimationModel.ANN:
			FileName = "AnnSoundEvent";
			break;
		case AnimationModel.MARIONETTE:
			FileName = "MarionetteSoundEvent";
			break;
		}
		
		ReadFile(FileName);
	}
	
	void ReadFile(string fileName)
	{
		if(fileName == null)
			Debug.LogError("FileName NULL");
		
		string filePath = folderName + fileName;
		
		var file = CFileManager.GetInstance.LoadFile(filePath);
		
		// Records are separated by '*' and fields by '-'. The first field is the animation name
		// and each later field is "sound,frame,frame...". For example, "idle-snd_a,10,40" yields
		// one AniEvent with soundName snd_a and frames 10 and 40.
		string[] lineToken = {"*"};
		string[] wordToken = {"-"};
		
		string[] lines = file.text.Split(lineToken, System.StringSplitOptions.RemoveEmptyEntries);
		
                                       
		foreach (string line in lines) 
		{
			string[] words  = line.Split(wordToken, System.StringSplitOptions.RemoveEmptyEntries);
			
			// A record with a name but no sound field is dropped.
			if(words.Length > 1)
			{
				AniEventInfo eventInfo 	= new AniEventInfo();

				// The name can keep the line-break characters that sit between records, which
				// AniTimeLineSound trims before its clip lookup.
				eventInfo.aniName 		= words[0];
				eventInfo.aniEvent		= new AniEventInfo.AniEvent[words.Length - 1];
				
				
				
				for(int index = 1; index < words.Length; index++)
				{
					string[] splitWord  = {","};

					string[] times = words[index].Split(splitWord, System.StringSplitOptions.RemoveEmptyEntries);
					
					eventInfo.aniEvent[index-1] = new AniEventInfo.AniEvent();
					eventInfo.aniEvent[index-1].soundName = times[0];
					
					for(int timeIndex = 1; timeIndex < times.Length; ++timeIndex)
						eventInfo.aniEvent[index-1].eventTime.Add(times[timeIndex]);
				}
				
				aniEventList.Add(eventInfo);
			}
		}
	}
}
