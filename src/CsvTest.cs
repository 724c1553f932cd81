using UnityEngine;



using System.Collections.Generic;

using System.IO;

using System;



// 파일 쓰기 - 파일이 없으면 생성, 

// 첫줄은 컬럼 헤더를 쓰기, 따라서 다음 라인부터는 

// 추가 모드로 Raw 를 써야한다.



public class CsvTest  



{

    public static bool Write(string data)

    {

		// Every call targets the same test.csv under persistentDataPath, so rows from all calls
		// pile up in one file.
		string strFileName = Application.persistentDataPath + "/" + "test" + ".csv";



        // 복수 저장 방지 : 같은 이름으로 존재하면 파일에 추가한다.

        FileInfo fileInfo = new FileInfo(strFileName);

        Boolean isAppend = false;

        // Existence is checked before the writer opens the file, so only the call that creates it
        // writes the header row.
        if (fileInfo.Exists)

        {

            isAppend = true;

        }

        else

        {

            isAppend = false;

        }

        Debug.Log("append : " + isAppend);



        // 데이타들을 ',' 기준으로 나눈다.

        string[] rowArr = data.Split(',');



        // 로그 파일 연결

		using (CsvFileWriterEx writer = new CsvFileWriterEx(strFileName, isAppend))

		{

            // 파일 생성 : 컬럼 이름 설정

            List<string> column = new List<string>();



            // 신규 파일인경우 컬럼 쓰기

            if (true != isAppend)

            {

                column.Add("Head A");

                column.Add("Head B");

                column.Add("Head C");

                column.Add("Head D");

                writer.WriteRow(column);

                column.Clear();

            }



            // 데이타 쓰기

            column.Add(rowArr[0]);

            // data needs at least four comma-separated fields; with fewer, indexing throws
            // IndexOutOfRangeException, and fields after the fourth are dropped.
            column.Add(rowArr[1]);

            column.Add(rowArr[2]);

            column.Add(rowArr[3]);

            writer.WriteRow(column);

            column.Clear();

        }


		return true;

    }

}
