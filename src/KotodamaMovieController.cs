/*
 * Downloads the opening movie to local storage when it is absent and plays it full screen, each
 * use on its own temporary GameObject. KotodamaMovie creates a KotodamaMovieObject for each call.
 * The object downloads through Ready, plays through PlayStreamingMain and destroys itself in
 * Update once movie_end_flag is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Kotodama;
using UnityEngine;

public class KotodamaMovieObject : MonoBehaviour {
    public bool movie_end_flag = false;

    private string MOVIE_FILE_PATH_LOCAL;
    private string MOVIE_FILE_PATH_SERVER = "http://" + KotodamaSetting.abDomain + "/unitymovie/product/opening.mp4";
    private const string OP_MOVIE = "opening.mp4";

    void Awake() {
        // Set in Awake because Unity does not allow reading persistentDataPath from a
        // MonoBehaviour field initializer.
        MOVIE_FILE_PATH_LOCAL = Application.persistentDataPath + "/data/opening.mp4";
    }

    // Update is called once per frame
    void Update() {
        if( movie_end_flag ) {
            Destroy( gameObject );
        }
    }

    public void PlayStreaming( FullScreenMovieControlMode mode ) {
        // A missing file is downloaded first and played only if the download succeeds. If it
        // fails, nothing plays and movie_end_flag stays false, so the object remains.
        if( !System.IO.File.Exists( MOVIE_FILE_PATH_LOCAL ) ) {
            MovieReady( ( ) =>
                StartCoroutine( PlayStreamingMain( mode ) )
            );
        }else {
            StartCoroutine( PlayStreamingMain( mode ) );
        }
    }


    // リソース準備
    public void MovieReady( Action end_action ) {

        StartCoroutine( Ready( end_action ) );
    }

    IEnumerator Ready( Action end_action ) {

        bool sacces_flag = false;

        if( !System.IO.File.Exists( MOVIE_FILE_PATH_LOCAL ) ) {
            WWW web_data = new WWW( "http://" + KotodamaSetting.abDomain + "/unitymovie/product/opening.mp4" );
            yield return web_data;

            if( web_data.error == null ) {
                // 作成したbyteをファイル保存
                byte[] file_buf = web_data.bytes;
                // WriteAllBytes needs the data folder to exist and throws otherwise; the file is
                // written only after a download without error.
                System.IO.File.WriteAllBytes( MOVIE_FILE_PATH_LOCAL, file_buf );

                sacces_flag = true;
            } else {
                Debug.Log( "download error." );
            }
        } else {
            sacces_flag = true;
        }

        if( sacces_flag && end_action != null ) {
            end_action( );
        }
    }

    private IEnumerator PlayStreamingMain( FullScreenMovieControlMode mode ) {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // On devices this call pauses Unity until playback ends, so the lines after it run once
        // the movie is over.
        Handheld.PlayFullScreenMovie( "file://" + MOVIE_FILE_PATH_LOCAL, Color.black, mode );

        yield return new WaitForEndOfFrame( );

        yield return new WaitForEndOfFrame( );

        // Restores the system sleep setting that was overridden for playback.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        movie_end_flag = true;
    }


}

public static class KotodamaMovie {

    static KotodamaMovieObject CreateKotodamaMovieObject() {
        GameObject go = new GameObject();

        return go.AddComponent<KotodamaMovieObject>();
    }

    public static void FirstMovieOP() {
        KotodamaMovieObject kmo = CreateKotodamaMovieObject( );

        kmo.PlayStreaming( FullScreenMovieControlMode.Hidden );
    }
    public static void MovieOP() {
        KotodamaMovieObject kmo = CreateKotodamaMovieObject();

        kmo.PlayStreaming( FullScreenMovieControlMode.CancelOnInput );
    }
    /// <summary>
    /// end_action runs only after a successful download or when the file already exists; the flag
    /// is then set so the temporary object destroys itself.
    /// </summary>
    public static void MovieReady( Action end_action ) {
        KotodamaMovieObject kmo = CreateKotodamaMovieObject();

        kmo.MovieReady( ( ) => {
            end_action( );
            kmo.movie_end_flag = true;
        } );
    }
}
