/*
 * Spawns short-lived NGUI effects (chat bubbles, flying action objects, sprite effects and koin
 * labels) as children of this panel and places each one relative to a seat's avatar. Every method
 * loads a prefab with Resources.Load, instantiates it under this GameObject with
 * NGUITools.AddChild, and reads its size from the attached script. It then either sets a position
 * or starts a move. Seat coordinates come from the getAvatarScreenPos delegate, so it must be
 * assigned before any seat-based method runs. Bubble layout depends on BemContext's current game
 * code, and sprites and labels are kept inside a 1136-wide area whose height follows the UI
 * camera's aspect.
 */
using System;
using UnityEngine;

public class EffectPanel : MonoBehaviour
{
    /// <summary>
    /// Maps a client seat index to an avatar position that is used directly as a child's
    /// localPosition.
    /// </summary>
    public delegate Vector2 GetAvatarScreenPositionDelegate(int clientPos);
    /// <summary>
    /// Invoking it while it is null throws NullReferenceException, so it has to be set before the
    /// seat-based methods are called.
    /// </summary>
    public GetAvatarScreenPositionDelegate getAvatarScreenPos;

    /// <summary>
    /// Substring matches on the game code: a code containing any of the first four names gives 9,
    /// otherwise one containing xito gives 5, and anything else gives 4.
    /// </summary>
    int GetNumPlayerInGame()
    {
        if (BemContext.GetInstance().mInfo.currentGameCode.Contains("bacaychuong") ||
            BemContext.GetInstance().mInfo.currentGameCode.Contains("lieng9p") ||
            BemContext.GetInstance().mInfo.currentGameCode.Contains("baucua") ||
            BemContext.GetInstance().mInfo.currentGameCode.Contains("xocdia"))
        {
            return 9;
        }
        if (BemContext.GetInstance().mInfo.currentGameCode.Contains("xito"))
        {
            return 5;
        }
        return 4;
    }

    /// <summary>
    /// Plays the chat sound first, then loads Action/ plus id. If that resource does not exist,
    /// nothing is spawned. Otherwise the object starts on the sender's avatar and its
    /// ActionFunnyScript moves it to the receiver's avatar.
    /// </summary>
    public void AddChatAction(int from, int to, string id)
    {
        SoundMng.GetInstance().PlaySoundChat();
        UnityEngine.Object obj = Resources.Load("Action/" + id, typeof(UnityEngine.Object));
        if (obj == null)
            return;
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        ActionFunnyScript script = a.GetComponent<ActionFunnyScript>();

        Vector2 posFrom = getAvatarScreenPos(from);
        Vector2 posTo = getAvatarScreenPos(to);

        a.transform.localPosition = posFrom;
        script.MoveTo(posTo);
    }

    /// <summary>
    /// The bubble size is read after SetMessage, and half its width is the sideways shift used
    /// below. With an avatar at x = 400 and a 200-wide bubble, a left shift gives 300 and a right
    /// shift gives 500.
    /// </summary>
    public void AddChatToPos(int clientPos, string message)
    {
        Debug.Log("-------AddChatToPos = " + clientPos);
        SoundMng.GetInstance().PlaySoundChat();
        UnityEngine.Object obj = Resources.Load("PopChat", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        PopChatScript script = a.GetComponent<PopChatScript>();
        script.SetMessage(message);
        Vector2 posAvt = getAvatarScreenPos(clientPos);
        Vector2 popSize = script.GetPopSize();
        Debug.Log("------ avtPos " + posAvt.x + "..." + posAvt.y);
        int numPlayer = GetNumPlayerInGame();

        // Codes containing xocdia, xito or baucua use seats 0 to 8. Any other index matches no
        // case, so SetPostion is never called and the bubble stays where AddChild put it.
        if (BemContext.GetInstance().mInfo.currentGameCode.Contains("xocdia")
            || BemContext.GetInstance().mInfo.currentGameCode.Contains("xito")
            || BemContext.GetInstance().mInfo.currentGameCode.Contains("baucua"))
        {
            switch (clientPos)
            {
                case 0://bien1
                    // In xito, seat 0 shifts right like seats 7 and 8. In the other two games it
                    // ignores the avatar and uses the fixed point (0, -150).
                    if (BemContext.GetInstance().mInfo.currentGameCode.Contains("xito"))
                    {
                        script.SetPostion(new Vector2(posAvt.x + popSize.x / 2, posAvt.y));
                    }
                    else
                    {
                        script.SetPostion(new Vector2(0, -150));
                    }
                    break;
                case 1://bien 2
                case 2://bien 2
                    script.SetPostion(new Vector2(posAvt.x - popSize.x / 2, posAvt.y));
                    break;

                case 3://bien 3
                case 4://bien 3
                case 5://bien 3
                case 6://bien 3
                    script.SetPostion(posAvt);
                    break;
                case 7://bien 4
                case 8://bien 4
                    script.SetPostion(new Vector2(posAvt.x + popSize.x / 2, posAvt.y));
                    break;
            }
        }
        else
        {//game liêng, bacay
            // Only codes without xocdia, xito or baucua reach this branch, so numPlayer here is
            // either 9 or 4, never 5.
            if (numPlayer == 4)
            {
                // Only seats 0, 3, 6 and 9 are positioned. Seats 7, 8 and every other index are
                // left unpositioned.
                switch (clientPos)
                {
                    case 7:
                    case 8:
                        break;
                    case 0://bien1
                        script.SetPostion((posAvt));
                        break;
                    case 3://bien 2
                        script.SetPostion(new Vector2(posAvt.x - popSize.x / 2, posAvt.y));
                        break;
                    case 6://bien 3
                    case 9://bien 3
                        script.SetPostion(new Vector2(posAvt.x + popSize.x / 2, posAvt.y));
                        break;
                }
            }
            else
            {
                // Seats 1 and 2 shift left and seats 7 and 8 shift right. Every other index,
                // including out-of-range ones, is centred on the avatar.
                switch (clientPos)
                {
                    case 1://bien 2
                    case 2://bien 2
                        script.SetPostion(new Vector2(posAvt.x - popSize.x / 2, posAvt.y));
                        break;
                    case 7://bien 4
                    case 8://bien 4
                        script.SetPostion(new Vector2(posAvt.x + popSize.x / 2, posAvt.y));
                        break;
                    default:
                        script.SetPostion(posAvt);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Status pops go through the chat bubble path unchanged, including the chat sound.
    /// </summary>
    public void AddPopStatusToPos(int clientPos, string message)
    {
        AddChatToPos(clientPos, message);
    }
    
    public float AddEffectToPos(int clientPos, string spriteName)
    {
        return AddEffectToPos(clientPos,spriteName,0f);
    }
    
    /// <summary>
    /// Moves a sprite between two points on the avatar's x, one 80 units below and one 80 units
    /// above it. Each coordinate is clamped so that the sprite plus a 10-unit margin stays inside a
    /// 1136-wide area centred on 0. The return value is the sprite height.
    /// </summary>
    public float AddEffectToPos(int clientPos,string spriteName, float yOffset) {
        UnityEngine.Object obj = Resources.Load("SpriteEffect", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        EffectSpriteScript script = a.GetComponent<EffectSpriteScript>();
        script.SetSpriteName(spriteName);

        
        Vector2 avatarPosInGame = getAvatarScreenPos(clientPos);
        float xTo = avatarPosInGame.x;
        float xFrom = xTo;
        float yMin = avatarPosInGame.y - 80;
        float yMax = avatarPosInGame.y + 80;

        //clamping bound effect
        float space = 10;
        Vector2 size = script.GetSpriteSize();
        float sizeScreenWidth = 1136f;
        // Aspect is width over height, so at 16:9 the height is 1136 * 9 / 16 = 639 and the
        // vertical limit is ±319.5.
        float sizeScreenHeight = 1136f / UICamera.mainCamera.aspect;
        float w = size.x;
        float h = size.y;
        if (xTo - (w / 2) - space < -sizeScreenWidth / 2) {
            xTo = -sizeScreenWidth / 2 + w / 2 + space;
            xFrom = xTo;
        }
        // Example: a 200-wide sprite at x = 500 reaches 500 + 100 + 10 = 610, which is past 568,
        // so x becomes 568 - 100 - 10 = 458. xFrom is set along with xTo, so the move stays
        // vertical.
        if (xTo + (w / 2) + space > sizeScreenWidth / 2) {
            xTo = sizeScreenWidth / 2 - w / 2 - space;
            xFrom = xTo;
        }

        // yMin and yMax are clamped separately, so near an edge the two points can end up closer
        // than 160 apart. If the sprite is taller than the area, the second check of each pair
        // decides.
        if (yMin - (h / 2) - space < -sizeScreenHeight/2) {
            yMin = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (yMin + (h / 2) + space > sizeScreenHeight/2) {
            yMin = sizeScreenHeight / 2 - h / 2 - space;
        }
        if (yMax - (h / 2) - space < -sizeScreenHeight/2) {
            yMax = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (yMax + (h / 2) + space > sizeScreenHeight/2) {
            yMax = sizeScreenHeight / 2 - h / 2 - space;
        }
        
        //add offest Y
        yMin += yOffset;
        yMax += yOffset;
        // yOffset is added after clamping, so it can carry either point past the margin.
        script.Move(new Vector2(xTo, yMin), new Vector2(xFrom, yMax));

        return size.y;
    }

    public float AddKoinEffectToPos(int clientPos, long koin) {
        return AddKoinEffectToPos(clientPos, koin, 0f);
    }
    
    /// <summary>
    /// Same placement as the sprite version, but for a koin label sized by GetLabelSize. A
    /// clientPos of -1 returns 0 before anything is loaded.
    /// </summary>
    public float AddKoinEffectToPos(int clientPos, long koin, float yOffset) {
        if (clientPos == -1)
            return 0;
            
        Debug.Log("------------> vi tri " + clientPos + " | " + koin);
        // Zero and positive amounts get the yellow label, and negative amounts get the grey one.
        string nameEfx = koin >= 0 ? "LabelKoinYellow" : "LabelKoinGrey";
        UnityEngine.Object obj = Resources.Load(nameEfx, typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        LabelKoinScript script = a.GetComponent<LabelKoinScript>();
        script.SetKoin(koin);

        
        Vector2 avatarPosInGame = getAvatarScreenPos(clientPos);
        float xTo = avatarPosInGame.x;
        float xFrom = xTo; 
        float yMin = avatarPosInGame.y - 80;
        float yMax = avatarPosInGame.y + 80;

        //clamping bound effect
        float space = 10;
        Vector2 size = script.GetLabelSize();
        float sizeScreenWidth = 1136f;
        float sizeScreenHeight = 1136f / UICamera.mainCamera.aspect;
        float w = size.x;
        float h = size.y;
        if (xTo - (w / 2) - space < -sizeScreenWidth / 2) {
            xTo = -sizeScreenWidth / 2 + w / 2 + space;
            xFrom = xTo;
        }
        if (xTo + (w / 2) + space > sizeScreenWidth / 2) {
            xTo = sizeScreenWidth / 2 - w / 2 - space;
            xFrom = xTo;
        }

        if (yMin - (h / 2) - space < -sizeScreenHeight/2) {
            yMin = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (yMin + (h / 2) + space > sizeScreenHeight/2) {
            yMin = sizeScreenHeight / 2 - h / 2 - space;
        }
        if (yMax - (h / 2) - space < -sizeScreenHeight/2) {
            yMax = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (yMax + (h / 2) + space > sizeScreenHeight/2) {
            yMax = sizeScreenHeight / 2 - h / 2 - space;
        }
        
        //add offest Y
        yMin += yOffset;
        yMax += yOffset;
        
        script.Move(new Vector2(xTo, yMin), new Vector2(xFrom, yMax));
        return size.y;
    }

    /// <summary>
    /// Centres a sprite on the avatar and clamps it with the same 10-unit margin, then plays
    /// BigBoom instead of a move.
    /// </summary>
    public void AddOnAvatarEffectToPos(int clientPos,string spriteName)
    {
        UnityEngine.Object obj = Resources.Load("SpriteEffect", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        EffectSpriteScript script = a.GetComponent<EffectSpriteScript>();
        script.SetSpriteName(spriteName);
        
        Vector2 avatarPosInGame = getAvatarScreenPos(clientPos);
        float x = avatarPosInGame.x;
        float y = avatarPosInGame.y;

        //clamping on-avatar effect
        float space = 10;
        
        Vector2 size = script.GetSpriteSize();
        float sizeScreenWidth = 1136f;
        float sizeScreenHeight = 1136f / UICamera.mainCamera.aspect;
        float w = size.x;
        float h = size.y; 
        if (x - (w / 2) - space < -sizeScreenWidth / 2) {
            x = -sizeScreenWidth / 2 + w / 2 + space;
        }
        if (x + (w / 2) + space > sizeScreenWidth / 2) {
            x = sizeScreenWidth / 2 - w / 2 - space;
        }

        if (y - (h / 2) - space < -sizeScreenHeight/2) {
            y = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (y + (h / 2) + space > sizeScreenHeight/2) {
            y = sizeScreenHeight / 2 - h / 2 - space;
        }
        
        script.SetPostion(new Vector2(x,y));
        script.BigBoom();
    }
     // Hien thi trang thai cua nguoi choi khi danh bai binh xet
    public void AddOnEffectState(string spriteName, float timeToKill) {
        UnityEngine.Object obj = Resources.Load("SpriteEffect", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        EffectSpriteScript script = a.GetComponent<EffectSpriteScript>();
        script.SetSpriteName(spriteName);
        
        // The anchor is fixed at (0, 150), so no seat lookup happens here. At 16:9 a sprite taller
        // than 319 units is pulled down, because 150 + h/2 + 10 > 319.5 once h > 319.
        Vector2 avatarPosInGame =new Vector2(0,150);
        float x = avatarPosInGame.x;
        float y = avatarPosInGame.y;

        //clamping on-avatar effect
        float space = 10;
        
        Vector2 size = script.GetSpriteSize();
        float sizeScreenWidth = 1136f;
        float sizeScreenHeight = 1136f / UICamera.mainCamera.aspect;
        float w = size.x;
        float h = size.y; 
        if (x - (w / 2) - space < -sizeScreenWidth / 2) {
            x = -sizeScreenWidth / 2 + w / 2 + space;
        }
        if (x + (w / 2) + space > sizeScreenWidth / 2) {
            x = sizeScreenWidth / 2 - w / 2 - space;
        }

        if (y - (h / 2) - space < -sizeScreenHeight/2) {
            y = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (y + (h / 2) + space > sizeScreenHeight/2) {
            y = sizeScreenHeight / 2 - h / 2 - space;
        }
        
        script.SetPostion(new Vector2(x,y));
        // timeToKill goes straight to BigBoom. The one-argument overload calls BigBoom without it.
        script.BigBoom(timeToKill);
    }
    
    public void AddOnEffectState(string spriteName) {
        AddOnEffectStateWithY(spriteName, 150f);
    }
    
    /// <summary>
    /// Centres the sprite at x = 0 and the given y. Clamping moves x only when the sprite is wider
    /// than 1116, since 0 + w/2 + 10 &gt; 568.
    /// </summary>
    public void AddOnEffectStateWithY(string spriteName, float y) {
        UnityEngine.Object obj = Resources.Load("SpriteEffect", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        EffectSpriteScript script = a.GetComponent<EffectSpriteScript>();
        script.SetSpriteName(spriteName);
        
        Vector2 avatarPosInGame =new Vector2(0, y);
        float x = avatarPosInGame.x;
        float mY = avatarPosInGame.y;

        //clamping on-avatar effect
        float space = 10;
        
        Vector2 size = script.GetSpriteSize();
        float sizeScreenWidth = 1136f;
        float sizeScreenHeight = 1136f / UICamera.mainCamera.aspect;
        float w = size.x;
        float h = size.y; 
        if (x - (w / 2) - space < -sizeScreenWidth / 2) {
            x = -sizeScreenWidth / 2 + w / 2 + space;
        }
        if (x + (w / 2) + space > sizeScreenWidth / 2) {
            x = sizeScreenWidth / 2 - w / 2 - space;
        }

        if (mY - (h / 2) - space < -sizeScreenHeight/2) {
            mY = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (mY + (h / 2) + space > sizeScreenHeight/2) {
            mY = sizeScreenHeight / 2 - h / 2 - space;
        }
        
        script.SetPostion(new Vector2(x,mY));
        script.BigBoom();
    }
}
