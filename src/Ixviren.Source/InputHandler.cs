using System;
using System.Collections.Generic;
using bem.proto;
using Bump.Collection;
using ProtoBuf;
using UnityEngine;
using P31;
using System.IO;
#if UNITY_WP8
using BemWp;
#endif

public class InputHandler {

    public const int TAIXIU_GETSTATE = 248;

    public const int GET_PERSION_HISTORY_TAIXIUALL = 23802;
    public const int TAIXIU_HISTORY_DETAIL = 323;

    public const int TAIXIU_ALL_JOIN = 322;
    public const int TAIXIU_ALL_LEAVE = 321;

    public const int TAIXIU_DAT_CUA = 246;
    public const int GET_TAIXIU_RESULT = 247;

    public InputHandler() {

    }

    public void ProcessPacket(K2Packet packet) {
        try {
            switch (packet.serviceId) {
                case 30003:
                    BemContext.GetInstance().ProcessKEvent(new KEvent(30003));
                    break;

                case 20007: {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            LstCommonVectorValue value = serializer.Deserialize(stream, null, typeof(LstCommonVectorValue)) as LstCommonVectorValue;
                            if (value.lstCommonVector.Count == 2) {
                                CommonVectorValue issuerList = value.lstCommonVector[0];
                                string issuer = string.Empty;
                                string cardvalue = string.Empty;

                                foreach (string s in issuerList.lstStringValue) {
                                    issuer += s + " ";
                                }

                                CommonVectorValue cardCodeList = value.lstCommonVector[1];
                                foreach (long longvalue in cardCodeList.lstIntValue) {
                                    cardvalue += longvalue + " ";
                                }

                                BemContext.GetInstance().lstCashoutCardValue = cardCodeList.lstIntValue;
                                BemContext.GetInstance().lstCashoutIssuer = issuerList.lstStringValue;

                                Debug.Log("cashout =" + issuer);
                                Debug.Log("cashout =" + cardvalue);
                            }
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable)stream).Dispose();
                            }
                        }
                        break;
                    }
                case 3022:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3022, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }

                        break;
                    }

                case 3021:
                    {
                        MemoryStream stream = new MemoryStream ( packet.body );
                        try {
                            BmLibSerializer serializer = new BmLibSerializer ();
                            CommonString value = serializer.Deserialize(stream, null, typeof(CommonString)) as CommonString;
                            KEvent kEvent = new KEvent(3021, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3524:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof(CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3524, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3551:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3551, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3552:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3552, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 319:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(319, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }

                        break;
                    }

                case 320:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(320, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 249:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            KEvent kEvent = new KEvent(249);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case GET_TAIXIU_RESULT:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            GambPlayerResult value = serializer.Deserialize(stream, null, typeof (GambPlayerResult)) as GambPlayerResult;
                            KEvent kEvent = new KEvent(GET_TAIXIU_RESULT, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case TAIXIU_DAT_CUA:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(TAIXIU_DAT_CUA, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case TAIXIU_ALL_LEAVE:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(TAIXIU_ALL_LEAVE, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case TAIXIU_ALL_JOIN:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(TAIXIU_ALL_JOIN, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case TAIXIU_HISTORY_DETAIL:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(TAIXIU_HISTORY_DETAIL, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case GET_PERSION_HISTORY_TAIXIUALL:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(GET_PERSION_HISTORY_TAIXIUALL, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case TAIXIU_GETSTATE:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(TAIXIU_GETSTATE, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 325:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(325, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 23804:
                    {
                        BemContext.GetInstance().totalTransfer = BemContext.GetInstance().totalTransfer + 1;

                        KEvent kEvent = new KEvent(23804);
                        BemContext.GetInstance().ProcessKEvent(kEvent);
                        Debug.Log("GET_ALL_NOTIFY_INGAME " + BemContext.GetInstance().totalTransfer);
                        break;
                    }

                case 3516:
                    {
                        KEvent kEvent = new KEvent(3516);
                        BemContext.GetInstance().ProcessKEvent(kEvent);
                        break;
                    }

                case 3520:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            LstCommonVectorValue value = serializer.Deserialize(stream, null, typeof (LstCommonVectorValue)) as LstCommonVectorValue;
                            KEvent kEvent = new KEvent(3520, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3519:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            ListUserResponse value = serializer.Deserialize(stream, null, typeof (ListUserResponse)) as ListUserResponse;
                            KEvent kEvent = new KEvent(3519, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                            foreach (User user in value.lstUser) {
                                Debug.Log("-------SERVICE_LIST_USER xu =" + user.screenName + " " + user.username);
                            }
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3517:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            ListMessageResponse value = serializer.Deserialize(stream, null, typeof (ListMessageResponse)) as ListMessageResponse;
                            KEvent kEvent = new KEvent(3517, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3550:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3550, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3507:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3507, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3523:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3523, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3541:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3541, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3542:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3542, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 20006:
                    {
                        Debug.Log("ProcessPacket SERVICE_FALL_TEXT");
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(20006, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 64001:
                    {
                        Debug.Log("ProcessPacket SERVICE_FALL_TEXT");
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(64001, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3521:
                    {
                        Debug.Log("ProcessPacket GET_EVENT");
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3521, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3522:
                    {
                        Debug.Log("ProcessPacket GET_EVENT");
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            GameTopUser value = serializer.Deserialize(stream, null, typeof (GameTopUser)) as GameTopUser;
                            KEvent kEvent = new KEvent(3522, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3512:
                    {
                        Debug.Log("ProcessPacket GET_QUAY");
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue message = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3512, message);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }

                        break;
                    }

                case 3511:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            LstCommonVectorValue value = serializer.Deserialize(stream, null, typeof (LstCommonVectorValue)) as LstCommonVectorValue;
                            KEvent kEvent = new KEvent(3511, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 197:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(197, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 199:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(199, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 209:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(209, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 201:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(201, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 202:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(202, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 198:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(198, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3510:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent2 = new KEvent(3510, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent2);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }

                        break;
                    }

                case 3605:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            KEvent kEvent = new KEvent(3605, value);
                            BemContext.GetInstance().ProcessKEvent(kEvent);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 253:
                    BemContext.GetInstance().session.SendPong();
                    break;

                case 3007:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            LoginResponse login = serializer.Deserialize(stream, null, typeof (LoginResponse)) as LoginResponse;
                            BemContext.GetInstance().isKoinOnSale = login.hasKM;
                            BemContext.GetInstance().paymentSetting = login.payment;
                            foreach (SmsSyntax sms in login.smsNap) {
                                BemContext.GetInstance().lstSmsSyntax.Add(sms);
                            }
                            if (login.genSeed) {
                                BemContext.GetInstance().seedCode = login.seedCode;
                                Debug.Log("-------- Login with seed code");
                                BemContext.GetInstance().session.TransmitAuth(login.seedCode);
                            } else {
                                if (login.lstDisableGame != null) {
                                    BemContext.GetInstance().lstDisableGame = login.lstDisableGame;
                                }
                                Debug.Log("-------- Received login event");
                                KEvent kEvent = new KEvent(2, login);
                                BemContext.GetInstance().ProcessKEvent(kEvent);
                            }
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 3006:
                    {
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            List<string> lststring = value.lstStringValue;
                            string kmFirst = lststring[1];
                            string kmSecond = lststring[2];
                            Debug.Log("KM -- " + kmFirst + "  " + kmSecond);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

                case 1:
                    {
                        Debug.Log("------ Run here");
                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            LoginResponse login = serializer.Deserialize(stream, null, typeof (LoginResponse)) as LoginResponse;
                            if (login.genSeed) {
                                Debug.Log("-------- Login with seed code");
                                BemContext.GetInstance().seedCode = login.seedCode;
                                BemContext.GetInstance().session.TransmitAuth(login.seedCode);
                            } else {
                                if (login.lstDisableGame != null) {
                                    BemContext.GetInstance().lstDisableGame = login.lstDisableGame;
                                }
                                Debug.Log("-------- Received login event");
                                KEvent kEvent = new KEvent(2, login);
                                BemContext.GetInstance().ProcessKEvent(kEvent);
                            }
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }
                        break;
                    }

				case 152:
					{
						MemoryStream stream = new MemoryStream(packet.body);
						try
						{
							BmLibSerializer serializer = new BmLibSerializer();
							LstCommonVectorValue value = serializer.Deserialize(stream, null, typeof(LstCommonVectorValue)) as LstCommonVectorValue;
							List<long> blinVips = value.lstCommonVector[1].lstIntValue;
							StaticData.lstblindvip = blinVips;
							List<long> blinds = value.lstCommonVector[0].lstIntValue;
							StaticData.lstblind = blinds;

							Debug.Log("SERVICE_GET_BLIND_RANGE=" + blinds.Count + "   " + value.lstCommonVector.Count);

							string result = string.Empty;

							for (int i = 0; i < blinVips.Count; i++) {
								result += blinVips[i] + " ";
							}
							Debug.Log(result);

							List<BlindRange> lstblindRange = new List<BlindRange>();
							List<long> lstFixedValue = new List<long>();

							for (int i = 0; i < blinds.Count; i++)
							{
								long data = blinds[i];
								if (lstFixedValue.Count >= 3 && data == -1)
								{
									BlindRange blindRange = new BlindRange();
									blindRange.minBalance = lstFixedValue[0];
									blindRange.maxBalance = lstFixedValue[1];

									lstFixedValue.RemoveRange(0, 2);
									blindRange.lstFixedValue.AddRange(lstFixedValue);

									lstblindRange.Add(blindRange);

									lstFixedValue = new List<long>();
								}
								else
								{
									lstFixedValue.Add(data);
								}
							}

							BemContext.GetInstance().mLstBlindRange = lstblindRange;
						}
						finally
						{
							if (stream != null)
							{
								((IDisposable)stream).Dispose();
							}
						}

						break;
					}

                case 20001:
                    {

                        MemoryStream stream = new MemoryStream(packet.body);
                        try {
                            BmLibSerializer serializer = new BmLibSerializer();
                            CommonVectorValue value = serializer.Deserialize(stream, null, typeof (CommonVectorValue)) as CommonVectorValue;
                            ParsePriceLegend(value);
                        }
                        finally {
                            if (stream != null) {
                                ((IDisposable) stream).Dispose();
                            }
                        }


                        break;
                    }
                case 91:
                    {
                        int sID = packet.serviceId;
                        KEvent kEvent2 = GetKEventFromData(sID, packet.body);
                        if (kEvent2 != null) {
                            BemContext.GetInstance().ProcessKEvent(kEvent2);
                        }
                        StaticData.kEventTimePlay = kEvent2;
                        break;
                    }

                default: {
                        int sID = packet.serviceId;
                        KEvent kEvent2 = GetKEventFromData(sID, packet.body);
                        if (kEvent2 != null) {
                            BemContext.GetInstance().ProcessKEvent(kEvent2);
                        } else {
                            Debug.Log("----------- Not parse service package:  " + packet.serviceId);
                        }
                        break;
                    }
            }
        } catch (Exception e) {
            Debug.Log("------ Error process packet: " + e.Message + "\\n" + e.StackTrace);
            BemContext.GetInstance().session.DisconnectSocket();
        }
    }

    private void ParsePriceLegend(CommonVectorValue proto) {
        try {
            List<string> stringValues = proto.lstStringValue;

            int splitCard = 0;
            int splitCardVip = -1;

            List<long> cardLegends = new List<long>();
            for (int i = splitCard + 1; i < stringValues.Count; i += 2) {
                string st1 = stringValues[i];
                string st2 = stringValues[i + 1];

                long code = long.Parse(st1);
                long amount = long.Parse(st2);

                cardLegends.Add(code);
                cardLegends.Add(amount);

                string legendSplit = stringValues[i + 2];
                if (legendSplit.Equals("cardvip")) {
                    splitCardVip = (i + 2);
                    break;
                }
            }
            BemContext.GetInstance().lstCardLegend = cardLegends;

            List<long> cardVipLegends = new List<long>();
            for (int i = splitCardVip + 1; i < stringValues.Count; i += 2) {
                string st1 = stringValues[i];
                string st2 = stringValues[i + 1];

                long code = long.Parse(st1);
                long amount = long.Parse(st2);

                cardVipLegends.Add(code);
                cardVipLegends.Add(amount);
            }
            BemContext.GetInstance().lstCardVipLegend = cardVipLegends;

            string st = string.Empty;
            string sti = string.Empty;
            foreach (string s in proto.lstStringValue) {
                st += s + " ";
            }
            foreach (long s in proto.lstIntValue) {
                sti += s + " ";
            }
            Debug.Log("tigia = " + st);
            Debug.Log("tigia = " + sti);
        } catch (Exception ex) {
            Debug.Log(ex.Message);
        }
    }

    private KEvent GetKEventFromData(int serviceId, byte[] data) {
        if (data == null) {
            int eeventId = GetEventIdFromServiceId(serviceId);
            return new KEvent(eeventId);

        }
        using (MemoryStream memStream = new MemoryStream(data)) {
            BmLibSerializer serializer = new BmLibSerializer();
            int eventId = GetEventIdFromServiceId(serviceId);

            Type type = GetTypeOfProtoFromServiceId(serviceId);
            if (type == null) {
                return new KEvent(eventId);
            }
            object protoObj = serializer.Deserialize(memStream, null, type);
            KEvent evtObj = new KEvent(eventId, protoObj);
            return evtObj;
        }
    }

    Type GetTypeOfProtoFromServiceId(int serviceId) {
        Type protoType = null;
        switch (serviceId) {
            case 3510:
                return typeof(CommonVectorValue);
            case 45:
                return typeof(GameTopUser);
            case 150:
                return typeof(InitInfoResponse);
            case 1:
            case 90:
                return typeof(LoginResponse);
            case 5:
            case 354:
                return typeof(ListGambTableResponse);
            case 4:
                break;
            case 51:
                return typeof(JoinTableResponse);
            case 62:
                return typeof(GambResultResponse);
            case 58:
                return typeof(PhomListBo);
            case 61:
                return typeof(PhomSendCardResponse);

            case 10:
                return typeof(User);

            case 30:
                return typeof(ListUserResponse);
            case 12:
                return typeof(ListMessageResponse);
            case 0:
            case 15:
            case 16:
            case 17:
            case 22:
            case 29:
            case 33:
            case 38:
            case 41:
            case 50:
            case 52:
            case 53:
            case 54:
            case 55:
            case 56:
            case 57:
            case 69:
            case 70:
            case 72:
            case 76:
            case 78:
            case 85:
            case 86:
            case 87:
            case 88:
            case 89:
            case 91:
            case 96:
            case 97:
            case 98:
            case 99:
            case 501:
            case 506:
            case 507:
            case 508:
            case 510:
            case 511:
            case 514:
            case 516:
            case 518:
            case 3500:
            case 3505:
            case 3507:
            case 3508:
            case 3509:
            case 200:
            case 205:
            case 206:
            case 208:
            case 209:
            case 3009:
            case 63999:
            case 152:
            case 222:
            case 3605:
                return typeof(CommonVectorValue);

            case 7:
            case 8:
            case 11:
            case 73:
            case 74:
            case 3003:
            case 63994:
            case 63995:
            case 64000:
            case 151:
            case 332:
                return typeof(CommonString);

            case 36:
            case 68:
            case 3502:
            case 3004:
            case 3005:
                return typeof(CommonInt);
            case 25:
                return typeof(CommonVectorValue);
            case 500:
                return typeof(GambPlayer);
            case 504:
                return typeof(DealHoleCards);

            case 512:
                return typeof(CommonPokerProto);
            case 513:
                return typeof(ListSmallPotProto);

            default:
                Debug.Log("============== Unparsing proto - service id:" + serviceId);
                break;
        }
        return protoType;
    }

    int GetEventIdFromServiceId(int serviceId) {
        switch (serviceId) {
            case 3605:
                return 3605;

            case 3510:
                return 3510;

            case 63999:
                return 903;

            case 63995:
                return 904;

            case 63994:
                return 905;

            case 30:
                return 1311;
            case 12:
                return 1322;

            case 10:
                return 133;
            case 45:
                return 1321;

            case 51:
                return 7;

            case 62:
                return 14;

            case 64000:
                return 901;
            case 150:
                return 1;
            case 354:
                return 51;
            case 8:
                return 902;

            case 222:
                return 33;

            case 25:
                return 32;

            case 3500:
                return 31;

            case 41:
                return 30;

            case 11:
                return 28;

            case 7:
                return 3;

            case 52:
                return 8;
            case 74:
                return 9;

            case 73:
                return 10;

            case 53:
                return 11;

            case 70:
                return 12;

            case 54:
                return 13;

            case 200:
                return 15;

            case 50:
                return 16;

            case 72:
                return 17;

            case 57:
                return 18;

            case 55:
                return 19;

            case 56:
                return 20;

            case 58:
                return 22;

            case 61:
                return 24;

            case 64:
                return 23;

            case 59:
                return 21;

            case 76:
                return 25;

            case 78:
                return 26;

            case 91:
                return 29;

            case 98:
                return 261;
            case 99:
                return 262;
            case 97:
                return 263;
            case 85:
                return 263;

            case 88:
                return 264;
            case 86:
                return 265;
            case 89:
                return 266;
            case 516:
                return 274;
            case 501:
                return 267;
            case 500:
                return 268;
            case 504:
                return 269;
            case 511:
                return 270;
            case 512:
                return 271;
            case 514:
                return 272;
            case 513:
                return 273;

            case 0:
                return 135;
            case 33:
                return 136;
            case 38:
                return 137;
            case 36:
                return 134;
            case 68:
                return 138;
            case 22:
                return 139;
            case 87:
                return 141;
            case 69:
                return 142;
            case 17:
                return 143;
            case 16:
                return 144;
            case 15:
                return 1441;
            case 151:
                return 146;
            case 20000:
                return 147;
            case 3004:
                return 148;
            case 3005:
                return 149;
            case 3003:
                return 1331;
            case 96:
                return 34;
            case 332:
                return 345;
            case 3507:
                return 346;
            case 3009:
                return 347;

            case 3502:
                return 348;
            case 3505:
                return 349;
            case 3508:
                return 350;
            case 3509:
                return 351;

            case 29:
                return 352;
            case 518:
                return 353;

            case 507:
                return 275;
            case 510:
                return 276;
            case 508:
                return 278;
            case 506:
                return 277;
            case 208:
                return 354;
            case 209:
                return 355;
            case 206:
                return 357;
            case 205:
                return 356;

            default:
                Debug.Log("============== Un mapping event of service id:" + serviceId);
                return -1;
        }
    }
}
