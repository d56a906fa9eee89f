/*
 * Mirrors Unity log messages onto an array of TextMesh lines and toggles their visibility with the
 * console button. OnEnable registers HandlingLogs with Application.logMessageReceived. Each
 * message shifts text between lines and writes the newest one into the last line, or into a
 * cycling slot when stack traces are on.
 */
using UnityEngine;


public class DebugConsole : MonoBehaviour {

	public TextMesh[] consoleTextField;
	public bool enableStackTrace;
	string debugOutput;
	string stack;

	bool isConsoleEnable;

	int indexInTable =2;

	/// <summary>
	/// consoleTextField needs at least three entries, because indices 0, 1, lastTableIndex - 1 and
	/// indexInTable (starting at 2) are all written.
	/// </summary>
	void HandlingLogs(string logString, string stackTrace, LogType type)
	{
		debugOutput = logString;
		int lastTableIndex = consoleTextField.Length -1;
		consoleTextField[0].text = consoleTextField[1].text;
		consoleTextField[lastTableIndex - 1].text = consoleTextField[lastTableIndex].text;

		if(enableStackTrace)
			{
			stack = stackTrace;
			consoleTextField[indexInTable].text = TextWrapping(debugOutput) +" "+ stack +" "+ type.ToString();
			}

		else
			{
			consoleTextField[lastTableIndex].text = TextWrapping(debugOutput) +" "+ type.ToString();
			// indexInTable changes only in this branch: it goes from 2 to 1, then 0 resets it to
			// 2. With stack traces on, it stays where it was last left.
			indexInTable--;  
			}

		if(indexInTable <= 0)
			{
			indexInTable = 2;
			}

	}


	void OnEnable()
	{
	Application.logMessageReceived += HandlingLogs;
	}


	void Awake () {

		foreach (var item in consoleTextField) {
			item.text = string.Empty;
		}
	
		
		
	}
	void EnableConsole()
	{
		foreach (var item in consoleTextField) {
			item.gameObject.SetActive(true);
		}
		
	}

	void DisableConsole()
	{
		foreach (var item in consoleTextField) {
			item.gameObject.SetActive(false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Singleton<GameInput>.Instance.ConsoleButton && !isConsoleEnable )
			{
			EnableConsole();
			isConsoleEnable = true;
			}
		else if(Singleton<GameInput>.Instance.ConsoleButton && isConsoleEnable )
			{
			DisableConsole();
			isConsoleEnable = false;
			}
	}

	/// <summary>
	/// Inserts a single break after the 50th character. A 120-character message becomes 50
	/// characters, a break, then the remaining 70 on one line.
	/// </summary>
	string TextWrapping(string str)
	{
	if(str == null || str.Length < 50)
		return str;
	return str.Insert(50, "\r\n");
	}
}
