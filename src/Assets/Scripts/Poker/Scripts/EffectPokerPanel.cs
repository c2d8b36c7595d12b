/*
 * Spawns the same NGUI bubbles, sprite effects and koin labels as children of this panel, but
 * identifies a seat by a pair of server positions. The getAvatarPokerScreenPos delegate turns that
 * pair into an avatar position and must be assigned before any seat-based method runs. GetTblPs
 * turns the same pair into a relative index, which only chooses a bubble's sideways shift.
 * Clamping here uses a fixed height of 640 and a width of 640 times the UI camera's aspect.
 */
using System;
using UnityEngine;

public class EffectPokerPanel : MonoBehaviour
{
    public delegate Vector2 GetAvatarPokerScreenPositionDelegate(int srv6hPos, int srvPos);
    /// <summary>
    /// Every seat-based method invokes this with both server positions, and a null value throws.
    /// </summary>
    public GetAvatarPokerScreenPositionDelegate getAvatarPokerScreenPos;

    /// <summary>
    /// Exact equality on the game code: only the two listed codes give 9, and every other code
    /// gives 4.
    /// </summary>
    int GetNumPlayerInGame()
    {
        if (BemContext.GetInstance().mInfo.currentGameCode == "bacaychuong" || BemContext.GetInstance().mInfo.currentGameCode == "lieng9p")
        {
            return 9;
        }
        return 4;
    }



    /// <summary>
    /// The avatar position comes from the delegate, while the index from GetTblPs picks the shift:
    /// half the bubble width to the left, to the right, or none.
    /// </summary>
    public void AddChatToPos(int srv6hPos, int srvPos, string message)
    {
        SoundMng.GetInstance().PlaySoundChat();
        UnityEngine.Object obj = Resources.Load("PopChat", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        PopChatScript script = a.GetComponent<PopChatScript>();
        script.SetMessage(message);

        int clientPos = GetTblPs(srv6hPos,srvPos);
        Debug.Log("------- clientPos " + clientPos);

        Vector2 posAvt = getAvatarPokerScreenPos(srv6hPos,srvPos);
        Vector2 popSize = script.GetPopSize();
        int num = (int)StaticData.maxPlayer;
        Debug.Log("--client pos = " + clientPos);
        // With maxPlayer 5, index 1 shifts right and index 4 shifts left, while 0, 2 and 3 sit on
        // the avatar. Any other index leaves the bubble unpositioned.
        if (num == 5)
        {// BINH
            switch (clientPos)
            {
                case 0://bien 1
                case 2://bien 1
                case 3://bien1 2
                    script.SetPostion(posAvt);
                    break;
                case 1://bien2
                    script.SetPostion(new Vector2(posAvt.x + popSize.x / 2, posAvt.y));
                    break;
                case 4://bien3
                    script.SetPostion(new Vector2(posAvt.x - popSize.x / 2, posAvt.y));
                    break;
            }

        }
        else
        {// game khac
            // Index 7 shifts left and index 2 shifts right, while 0, 1, 3 to 6 and 8 sit on the
            // avatar. Any other index, such as a negative one returned by GetTblPs, is not
            // positioned.
            switch (clientPos)
            {
                case 0://bien 1
                case 1://bien 1
                case 3://bien 2
                case 4://bien 2
                case 5://bien 2
                case 6://bien 2
                case 8:// bien 4
                    script.SetPostion(posAvt);
                    break;
                case 7://bien 3
                    script.SetPostion(new Vector2(posAvt.x - popSize.x / 2, posAvt.y));
                    break;
                case 2://bien 4
                    script.SetPostion(new Vector2(posAvt.x + popSize.x / 2, posAvt.y));
                    break;
            }
        }
    }

    public void AddPopStatusToPos(int srv6hPos, int srvPos, string message)
    {
        AddChatToPos(srv6hPos, srvPos, message);
    }

    public float AddEffectToPos(int srv6hPos, int srvPos, string spriteName)
    {
        return AddEffectToPos(srv6hPos, srvPos, spriteName,0f);
    }

    /// <summary>
    /// Moves the sprite between points 80 units below and 80 units above the avatar, clamps with a
    /// 10-unit margin, and returns the sprite height.
    /// </summary>
    public float AddEffectToPos(int srv6hPos, int srvPos, string spriteName, float yOffset)
    {
        UnityEngine.Object obj = Resources.Load("SpriteEffect", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        EffectSpriteScript script = a.GetComponent<EffectSpriteScript>();
        script.SetSpriteName(spriteName);


        Vector2 avatarPosInGame = getAvatarPokerScreenPos(srv6hPos, srvPos);
        float xTo = avatarPosInGame.x;
        float xFrom = xTo;
        float yMin = avatarPosInGame.y - 80;
        float yMax = avatarPosInGame.y + 80;

        //clamping bound effect
        float space = 10;
        Vector2 size = script.GetSpriteSize();
        // At 16:9 the width is about 1137.8, giving horizontal limits of about ±568.9 and vertical
        // limits of ±320.
        float sizeScreenWidth = 640 * UICamera.mainCamera.aspect;
        float sizeScreenHeight = 640;
        float w = size.x;
        float h = size.y;
        if (xTo - (w / 2) - space < -sizeScreenWidth / 2)
        {
            xTo = -sizeScreenWidth / 2 + w / 2 + space;
            xFrom = xTo;
        }
        if (xTo + (w / 2) + space > sizeScreenWidth / 2)
        {
            xTo = sizeScreenWidth / 2 - w / 2 - space;
            xFrom = xTo;
        }

        // Example: avatar y = 280 with a 60-tall sprite gives yMax = 360. Since 360 + 30 + 10 >
        // 320, yMax becomes 280, while yMin = 200 is unchanged.
        if (yMin - (h / 2) - space < -sizeScreenHeight / 2)
        {
            yMin = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (yMin + (h / 2) + space > sizeScreenHeight / 2)
        {
            yMin = sizeScreenHeight / 2 - h / 2 - space;
        }
        if (yMax - (h / 2) - space < -sizeScreenHeight / 2)
        {
            yMax = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (yMax + (h / 2) + space > sizeScreenHeight / 2)
        {
            yMax = sizeScreenHeight / 2 - h / 2 - space;
        }

        //add offest Y
        yMin += yOffset;
        // The offset is applied after clamping, so either point can end up past the margin.
        yMax += yOffset;
        
        script.Move(new Vector2(xTo, yMin), new Vector2(xFrom, yMax));

        return size.y;
    }

    public float AddKoinEffectToPos(int srv6hPos, int svPos, long koin) {
        return AddKoinEffectToPos(srv6hPos, svPos, koin, 0f);
    }
    
    /// <summary>
    /// Chooses the yellow label for zero or more koin and the grey one for negatives, then places
    /// it like AddEffectToPos. No position value causes an early return.
    /// </summary>
    public float AddKoinEffectToPos(int srv6hPos, int svPos, long koin, float yOffset)
    {
        string nameEfx = koin >= 0 ? "LabelKoinYellow" : "LabelKoinGrey";
        UnityEngine.Object obj = Resources.Load(nameEfx, typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        LabelKoinScript script = a.GetComponent<LabelKoinScript>();
        script.SetKoin(koin);


        Vector2 avatarPosInGame = getAvatarPokerScreenPos(srv6hPos, svPos);
        float xTo = avatarPosInGame.x;
        float xFrom = xTo;
        float yMin = avatarPosInGame.y - 80;
        float yMax = avatarPosInGame.y + 80;

        //clamping bound effect
        float space = 10;
        Vector2 size = script.GetLabelSize();
        float sizeScreenWidth = 640 * UICamera.mainCamera.aspect;
        float sizeScreenHeight = 640;
        float w = size.x;
        float h = size.y;
        if (xTo - (w / 2) - space < -sizeScreenWidth / 2)
        {
            xTo = -sizeScreenWidth / 2 + w / 2 + space;
            xFrom = xTo;
        }
        if (xTo + (w / 2) + space > sizeScreenWidth / 2)
        {
            xTo = sizeScreenWidth / 2 - w / 2 - space;
            xFrom = xTo;
        }

        if (yMin - (h / 2) - space < -sizeScreenHeight / 2)
        {
            yMin = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (yMin + (h / 2) + space > sizeScreenHeight / 2)
        {
            yMin = sizeScreenHeight / 2 - h / 2 - space;
        }
        if (yMax - (h / 2) - space < -sizeScreenHeight / 2)
        {
            yMax = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (yMax + (h / 2) + space > sizeScreenHeight / 2)
        {
            yMax = sizeScreenHeight / 2 - h / 2 - space;
        }

        //add offset Y
        yMin += yOffset;
        yMax += yOffset;
        script.Move(new Vector2(xTo, yMin), new Vector2(xFrom, yMax));

        return size.y;
    }

    /// <summary>
    /// Centres a sprite on the avatar, clamps it inside the 640-high area with a 10-unit margin,
    /// then plays BigBoom.
    /// </summary>
    public void AddOnAvatarEffectToPos(int srv6hPos, int srvPos, string spriteName)
    {
        UnityEngine.Object obj = Resources.Load("SpriteEffect", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        EffectSpriteScript script = a.GetComponent<EffectSpriteScript>();
        script.SetSpriteName(spriteName);

        Vector2 avatarPosInGame = getAvatarPokerScreenPos(srv6hPos, srvPos);
        float x = avatarPosInGame.x;
        float y = avatarPosInGame.y;

        //clamping on-avatar effect
        float space = 10;

        Vector2 size = script.GetSpriteSize();
        float sizeScreenWidth = 640 * UICamera.mainCamera.aspect;
        float sizeScreenHeight = 640;
        float w = size.x;
        float h = size.y;
        if (x - (w / 2) - space < -sizeScreenWidth / 2)
        {
            x = -sizeScreenWidth / 2 + w / 2 + space;
        }
        if (x + (w / 2) + space > sizeScreenWidth / 2)
        {
            x = sizeScreenWidth / 2 - w / 2 - space;
        }

        if (y - (h / 2) - space < -sizeScreenHeight / 2)
        {
            y = -sizeScreenHeight / 2 + h / 2 + space;
        }
        if (y + (h / 2) + space > sizeScreenHeight / 2)
        {
            y = sizeScreenHeight / 2 - h / 2 - space;
        }

        script.SetPostion(new Vector2(x, y));
        script.BigBoom();
    }

    /// <summary>
    /// Computes srvPos minus srv6hPos and adds the seat count when the result is negative. Example
    /// with maxPlayer 5: 1 - 3 = -2, which becomes 3. Only 9 and 5 wrap, so for any other count a
    /// negative difference is returned unchanged.
    /// </summary>
    private int GetTblPs(int srv6hPos, int srvPos)
    {
        int clientPos = 0;
        clientPos = srvPos - srv6hPos;
        if (clientPos < 0)
        {
            if (StaticData.maxPlayer == 9)
            {
                clientPos += 9;
            }
            if(StaticData.maxPlayer == 5){
                clientPos += 5;
            }
        }
        return clientPos;
    }

    /// <summary>
    /// Centres the youwin sprite at the panel origin without any seat lookup or clamping, so the
    /// delegate is not needed.
    /// </summary>
    public void AddWinnerEffectToPos() {
        UnityEngine.Object obj = Resources.Load("SpriteEffect", typeof(UnityEngine.Object));
        GameObject a = NGUITools.AddChild(gameObject, (GameObject)obj);
        EffectSpriteScript script = a.GetComponent<EffectSpriteScript>();
        script.SetSpriteName("youwin");


        float sizeScreenWidth = 640;
        float sizeScreenHeight = 640 * UICamera.mainCamera.aspect;

        script.SetPostion(new Vector2(0f, 0f));
        script.BigBoom();
    }
}
