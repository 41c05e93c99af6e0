/*
 * Plays a full-screen movie when the scene starts, then loads the scene that follows this one in
 * build order.
 */
using UnityEngine;

public class PlayMovie : MonoBehaviour {
    public string moviePath = "video.mp4";

    public PlayMovie() {}

    void Start(){
        if(moviePath != string.Empty){
            // The movie is started through Invoke rather than called directly from Start.
            Invoke("doPlay", 0);
        }
        PlayGameServices.enableDebugLog(true);
    }

    private void doPlay(){
        if(moviePath != string.Empty){
            // Debug builds let any input cancel the movie, while other builds hide all controls.
            if(Debug.isDebugBuild) {
                Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.CancelOnInput);
            } else {
                Handheld.PlayFullScreenMovie(moviePath, Color.black, FullScreenMovieControlMode.Hidden);
            }
        }

        Application.LoadLevel(Application.loadedLevel + 1);
    }
}
