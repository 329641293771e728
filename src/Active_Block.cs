/*
 * Flying block left behind when a ship block breaks: Start marks it active so
 * Base_Block.OnSDestroy takes its explosion branch, shows the first child when tagged "ar", and
 * any trigger or collision with an "ar", "fr", "explode" or "s" object destroys it.
 */
using UnityEngine;

public class Active_Block : Base_Block
{
    void Start()
    {
        activeBlockState = true;

        if(tag == "ar"){
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void OnTriggerEnter2D(Collider2D col){

        if(col.gameObject.tag == "ar" || col.gameObject.tag == "fr" || col.gameObject.tag == "explode"){
            OnSDestroy();
        }
        else if(col.gameObject.tag == "s"){
            OnSDestroy();
        }
    }

    public void OnCollisionEnter2D(Collision2D col){

        if(col.gameObject.tag == "ar" || col.gameObject.tag == "fr" || col.gameObject.tag == "explode"){
            OnSDestroy();
        }
        else if(col.gameObject.tag == "s"){
            OnSDestroy();
        }
    }

    new public void OnApplicationQuit(){                                                       //script not interested in spawning new blocks or explosions on application quit
        stopSpawn = true;
    }
}
