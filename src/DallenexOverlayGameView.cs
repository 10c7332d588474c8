/*
 * Requests the game list when opened and, if the view is still alive, builds one text label for
 * each setting of every game from the DallenexGameLabel resource prefab.
 */
using UnityEngine;
using ZenroRa;

public class DallenexOverlayGameView : BaseDallenexView {
	
	public override void Opened() {
        base.Opened();
		
		client.HandleRequest<GameRequest, GameRequestResult>(new GameRequest(), HandleGameRequestResponse);
	}

    void HandleGameRequestResponse(GameRequest request, GameRequestResult result, ZenroRa.RequestState state) {

        // ignore request we are not alive
        if(!isAlive) {
            return;
        }		
    
    	GameObject fab = Resources.Load("DallenexGameLabel") as GameObject;
	
        float line = 0;

        for(int i = 0; i < result.games.Count; i++) {

            for(int j = 0; j < result.games[i].settings.Count; j++) {

                GameObject go = Instantiate(fab) as GameObject;
                go.transform.parent = transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                // A single line counter runs across all games, so labels stack 0.2 apart starting
                // at y 0.2: 0.2, 0, -0.2 and so on.
                go.transform.localPosition = new Vector3(-0.55f, (0.2f -(0.2f*line)), -0.5f);
    
                tk2dTextMesh text = go.GetComponent<ThreeSlice>().content.GetComponent<tk2dTextMesh>();

                text.text = result.games[i].settings[j].title;
                text.Commit();

                line ++;
            }
            
        }   

	}
}
