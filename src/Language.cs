using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton kept across scenes; a second copy destroys itself in Awake, so only the first
/// instance's table and settings are used.
/// </summary>
public class Language : MonoBehaviour
{
	public static Language instance = null; //자신을 참조한다.

	public string m_languagefile;
	public language m_language = language.korean;
	public Language_List[] m_languagelist = new Language_List[2]; //언어배열 0==한글/1==영문

	public string[] m_addstring = new string[2];// 열 이름 뒤에 붙는 글자//0번 =="" 1번 =="_EN"

	private void Awake()
	{
		if (instance != null)
		{
			Destroy(this.gameObject);
			return;
		}

		instance = this;

		//dontDestroyOnLoad 처리
		DontDestroyOnLoad(this);

		// Parsing needs m_languagefile set and one m_addstring entry per m_languagelist element,
		// or the column lookup fails.
		language_parsing();

		// Runs after parsing, so SaveManager.instance must already exist when this Awake runs.
		m_language = SaveManager.instance.m_playerGameData.Language;//현재 선택되어있는 언어 자동으로 대입하기
	}

	//언어별로 열 이름 뒤에 m_addstring 을 붙여 읽는다
	public void language_parsing()
	{
		List<Dictionary<string, object>> data = CSVReader.Read(m_languagefile);

		for (int i = 0; i < m_languagelist.Length; i++)
		{
			m_languagelist[i].play = new string[108];

			for (int j = 0; j < m_languagelist[i].play.Length; j++)
			{
				// Row 0 is skipped, so the table needs at least 109 rows for the 108 play strings.
				m_languagelist[i].play[j] = (string)data[j + 1]["play" + m_addstring[i]];
			}

			m_languagelist[i].tutorial = new string[4];
			for (int j = 0; j < m_languagelist[i].tutorial.Length; j++)
			{
				m_languagelist[i].tutorial[j] = (string)data[j + 1]["tutorial" + m_addstring[i]];
			}
		}
	}

	public void language_change(language lang)
	{
		m_language = lang;
		SaveManager.instance.m_playerGameData.Language = lang;
	}
}
