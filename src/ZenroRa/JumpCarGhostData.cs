/*
 * Two JSON records for jump-car ghosts: a message with its content, and a header of the car's
 * setup grades and its posAndRots string. Each writes itself in ConvertToJSON and reads back in
 * PopulateFromJSON under the same keys.
 */
using UnityEngine;

namespace ZenroRa
{
    public class JumpCarGhostData : IJSONEncodable, IJSONEntity
    {        
			private string _message;
			private string _content;
        
			public JumpCarGhostData()
			{
    
			}
        
			public JumpCarGhostData(string message, string content)
			{
				_message = message;
				_content = content;
			}
         
			public string message
			{
				get 
				{
					return _message;
				}
			}
        
			public string content
			{
				get 
				{
					return _content;
				}
			}                

        public virtual string ConvertToJSON()
        {		
			// Both values pass through JSONWrapper.JSONEncode, unlike the header's fields, which
			// are pasted between quotes.
			string myString ="{\"message\":" + JSONWrapper.JSONEncode(message) + ", ";
			myString += "\"content\":" + JSONWrapper.JSONEncode(content) + "}";
			
			return myString;
        }

        public virtual void PopulateFromJSON(JSONWrapper json)
        {
			json.Get("message", ref _message);
			json.Get("content", ref _content);
        }
    }

	public class JumpCarGhostHeader : IJSONEncodable, IJSONEntity
	{
		public int powerGrade;
		public int car;
		public int engine;
		public int bodykit;
		public int brakes;
		public int boost;
		public int colourInt;
		public string posAndRots = string.Empty;

		public JumpCarGhostHeader()
		{
		}
		
		public virtual string ConvertToJSON()
		{
			// Numbers go out as quoted strings, e.g. powerGrade 3 as "powerGrade":"3"; posAndRots
			// is inserted as is, so it must hold no quote or backslash for the JSON to parse.
			string myString ="{\"powerGrade\":\"" + powerGrade + "\", ";
			myString += "\"car\":\"" + car + "\", ";
			myString += "\"engine\":\"" + engine + "\", ";
			myString += "\"bodykit\":\"" + bodykit + "\", ";
			myString += "\"brakes\":\"" + brakes + "\", ";
			myString += "\"boost\":\"" + boost + "\", ";
			myString += "\"colour\":\"" + colourInt + "\", ";
			myString += "\"posAndRots\":\"" + posAndRots + "\"}";
			return myString;
		}
		
		public virtual void PopulateFromJSON(JSONWrapper json)
		{
			json.Get("powerGrade", ref powerGrade);
			json.Get("car", ref car);
			json.Get("engine", ref engine);
			json.Get("bodykit", ref bodykit);
			json.Get("brakes", ref brakes);
			json.Get("boost", ref boost);
			// Read back from "colour", the key ConvertToJSON writes colourInt under.
			json.Get("colour", ref colourInt);
			json.Get("posAndRots", ref posAndRots);
		}
	}
}
