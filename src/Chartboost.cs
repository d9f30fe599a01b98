/*
 * Static lifecycle and back-button entry points Init, Start, Stop, Destroy and BackPressed, whose
 * bodies here do nothing.
 */
using UnityEngine;

public class Chartboost
{
	private static string JAVA_CLASS = "com.wellevel.www.Wellevel";
	private static AndroidJavaClass agent;
	
	public static void Init(){
	}
	
	public static void Start(){
	}
	
	public static void Stop(){
	}

	public static void Destroy(){
	}

    public static void BackPressed() {
    }

}
