-- Gerätedatenbank diagnose.kdb (SQLite). Die App legt die Datei beim ersten Öffnen aus diesem Skript an.
-- Eine Gerätefamilie (A481) mit zwei Geräten, ihre Versionen, Seiten, Telegramminfos, Log-Infos,
-- Fehlerliste, Parameter und ein Demogerät (22 A 481 P001) mit seinen Telegrammen.
BEGIN TRANSACTION;

CREATE TABLE [DBVersion] ([Version] INTEGER);
INSERT INTO [DBVersion] VALUES (1);

CREATE TABLE [GeraeteFamilie] ([GeraeteFam_ID] INTEGER PRIMARY KEY, [Fam_Artikel] TEXT);
INSERT INTO [GeraeteFamilie] VALUES (1, 'A481');

CREATE TABLE [Geraete] ([Geraete_ID] INTEGER PRIMARY KEY, [ArtikelNr] TEXT, [ArtikelName] TEXT, [Fam_ID] INTEGER, [info1] TEXT, [Basis] INTEGER);
INSERT INTO [Geraete] VALUES (1, '22 A 481', 'INT69 Diagnose', 1, '1;2;6;7;8;9', 1);
INSERT INTO [Geraete] VALUES (2, '22 A 481 P001', 'INT69 Diagnose P', 1, '1;2;6;7;8;9', 0);

-- Versionen der Familie: vonVersion/bisVersion als Zahl (bisVersion auch "-->"), vonVersion5/bisVersion5 als Version.
-- Funktionserweiterungen 4;5 = Blinkcode, Warncode; Fc/Wc = Fehlernummern der Fehlerliste
CREATE TABLE [FamilieVersionen2] (
    [FamVersion_ID] INTEGER PRIMARY KEY, [Familie_ID] INTEGER, [Protokollerweiterungen] TEXT, [Funktionserweiterungen] TEXT, [Fc11] TEXT, [Fc12] TEXT,
    [Fc13] TEXT, [Fc14] TEXT, [Fc15] TEXT, [Fc16] TEXT, [Fc21] TEXT, [Fc22] TEXT,
    [Fc23] TEXT, [Fc24] TEXT, [Fc25] TEXT, [Fc26] TEXT, [Fc31] TEXT, [Fc32] TEXT,
    [Fc33] TEXT, [Fc34] TEXT, [Fc35] TEXT, [Fc36] TEXT, [Fc41] TEXT, [Fc42] TEXT,
    [Fc43] TEXT, [Fc44] TEXT, [Fc45] TEXT, [Fc46] TEXT, [Fc51] TEXT, [Fc52] TEXT,
    [Fc53] TEXT, [Fc54] TEXT, [Fc55] TEXT, [Fc56] TEXT, [Fc61] TEXT, [Fc62] TEXT,
    [Fc63] TEXT, [Fc64] TEXT, [Fc65] TEXT, [Fc66] TEXT, [Wc11] TEXT, [Wc12] TEXT,
    [Wc13] TEXT, [Wc14] TEXT, [Wc15] TEXT, [Wc16] TEXT, [Wc21] TEXT, [Wc22] TEXT,
    [Wc23] TEXT, [Wc24] TEXT, [Wc25] TEXT, [Wc26] TEXT, [Wc31] TEXT, [Wc32] TEXT,
    [Wc33] TEXT, [Wc34] TEXT, [Wc35] TEXT, [Wc36] TEXT, [Wc41] TEXT, [Wc42] TEXT,
    [Wc43] TEXT, [Wc44] TEXT, [Wc45] TEXT, [Wc46] TEXT, [Wc51] TEXT, [Wc52] TEXT,
    [Wc53] TEXT, [Wc54] TEXT, [Wc55] TEXT, [Wc56] TEXT, [Wc61] TEXT, [Wc62] TEXT,
    [Wc63] TEXT, [Wc64] TEXT, [Wc65] TEXT, [Wc66] TEXT, [vonVersion] TEXT, [bisVersion] TEXT,
    [vonVersion5] TEXT, [bisVersion5] TEXT);
INSERT INTO [FamilieVersionen2] ([FamVersion_ID], [Familie_ID], [Funktionserweiterungen], [Fc11], [Fc12], [Fc13], [Wc11], [vonVersion], [bisVersion], [vonVersion5], [bisVersion5]) VALUES (1, 1, '4;5', '1', '2', '3', '4', '1.0', '1.99', '1.0.0', '1.99.65535');
INSERT INTO [FamilieVersionen2] ([FamVersion_ID], [Familie_ID], [Funktionserweiterungen], [Fc11], [Fc12], [Fc13], [Wc11], [vonVersion], [bisVersion], [vonVersion5], [bisVersion5]) VALUES (2, 1, '4;5', '1', '2', '3', '4', '2.0', '-->', '2.0.0', '255.255.65535');

CREATE TABLE [Para_GeräteVersion] ([ParaGeraeteVersion_ID] INTEGER PRIMARY KEY, [Geraete_ID] INTEGER, [ConfigFile_PE] INTEGER, [FamVersion_ID] INTEGER, [Datenblatt] TEXT, [Variante] INTEGER, [DP_ID] INTEGER, [VISU_ID] INTEGER, [DiagnoseMenu] TEXT, [ParameterMenu] TEXT, [INTstallerMenu] TEXT, [DeviceMenu] TEXT, [GerätedokuNoStandard] TEXT, [LinksNoStandard] TEXT, [IsNoStandardlisten] INTEGER);
INSERT INTO [Para_GeräteVersion] VALUES (1, 1, 0, 1, NULL, 0, 1, 5, '0;1;2;14', '3;4;5;8;9', NULL, '13;11;12', NULL, NULL, 0);
INSERT INTO [Para_GeräteVersion] VALUES (2, 1, 0, 2, NULL, 0, 1, 5, '0;1;2;14', '3;4;5;8;9', NULL, '13;11;12', NULL, NULL, 0);
INSERT INTO [Para_GeräteVersion] VALUES (3, 2, 0, 1, NULL, 0, 1, 5, '0;1;2;14', '3;4;5;8;9', NULL, '13;11;12', NULL, NULL, 0);
INSERT INTO [Para_GeräteVersion] VALUES (4, 2, 0, 2, NULL, 0, 1, 5, '0;1;2;14', '3;4;5;8;9', NULL, '13;11;12', NULL, NULL, 0);

CREATE TABLE [Seite] ([Seite_ID] INTEGER PRIMARY KEY, [DP_ID] INTEGER, [Visu_ID] INTEGER, [Position] INTEGER, [Uebersetzungs_ID] TEXT);
INSERT INTO [Seite] VALUES (1001, 1, 5, 0, 's_Motorschutz');
INSERT INTO [Seite] VALUES (1002, 1, 5, 1, 's_Uebersicht');

CREATE TABLE [TelegrammInfo] ([TelegrammInfo_ID] INTEGER PRIMARY KEY, [Seite_ID] INTEGER, [DP_ID] INTEGER, [Visu_ID] INTEGER, [PositionAufSeite] INTEGER, [Tel_ID] INTEGER, [Tel_Val] INTEGER, [Anzeigetyp_ID] INTEGER, [Einheit_ID] INTEGER, [Uebersetzungs_ID] TEXT, [Uebersetzungs_ID_lang] TEXT, [Formatierung] TEXT, [Auswahlliste_ID] INTEGER);
INSERT INTO [TelegrammInfo] VALUES (1, 1001, 1, 5, 1, 2, 3, 6, 0, 't_Modulstatus', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (2, 1001, 1, 5, 2, 2, 200, 124, 0, 't_Motor', NULL, NULL, 1);
INSERT INTO [TelegrammInfo] VALUES (3, 1001, 1, 5, 3, 4, 2, 288, 4, 't_Netzspannung', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (4, 1001, 1, 5, 4, 4, 3, 288, 18, 't_Netzfrequenz', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (5, 1001, 1, 5, 5, 5, 2, 288, 7, 't_Motortemperatur', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (6, 1001, 1, 5, 6, 13, 2, 288, 13, 't_Betriebsstunden', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (7, 1001, 1, 5, 7, 14, 1, 288, 0, 't_Schaltspiele', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (8, 1001, 1, 5, 8, 20, 1, 9, 0, 'd_Betriebsart_001', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (9, 1001, 1, 5, 9, 80, 0, 225, 0, 't_Ereignisspeicher', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (10, 1001, 1, 5, 10, -1, 0, 243, 0, 't_LiveDaten', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (11, 1002, 1, 5, 1, 1001, 0, 1, 0, 's_Motorschutz', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (12, 1002, 1, 5, 2, 13, 2, 288, 13, 't_Betriebsstunden', NULL, NULL, 0);
-- Überschriften (283) beginnen die Blöcke einer Seite; bei gleicher Position folgt die Zeile der mit kleinerer ID.
-- Seitenhilfe (75) ist der Text hinter dem ?-Knopf der Seite; Formatierung 'min;max' ist der Bereich eines Werts.
INSERT INTO [TelegrammInfo] VALUES (41, 1001, 1, 5, 7, -1, 0, 283, 0, 't_Betriebsarten', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (42, 1001, 1, 5, 8, -1, 0, 283, 0, 't_Ereignisspeicher', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (43, 1001, 1, 5, 9, -1, 0, 283, 0, 't_LiveDaten', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (44, 1001, 1, 5, 11, -1, 0, 75, 0, 'h_Motorschutz', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (45, 1002, 1, 5, 3, 5, 2, 288, 7, 't_Motortemperatur', 'h_Motortemperatur', '0;100', 0);
INSERT INTO [TelegrammInfo] VALUES (46, 1002, 1, 5, 4, -1, 0, 75, 0, 'h_Uebersicht', NULL, NULL, 0);
INSERT INTO [TelegrammInfo] VALUES (30, 1002, 1, 5, 5, 114, 10, 288, 13, 'p_b_00114', NULL, NULL, 0);   -- Tel_Val 10: Live-Parameter 114, gelesen mit Befehl 33

CREATE TABLE [PDFInfo] ([PDFInfo_ID] INTEGER PRIMARY KEY, [DP_ID] INTEGER, [Visu_ID] INTEGER, [PDFBlock_ID] INTEGER, [PositionAufSeite] INTEGER, [Tel_ID] INTEGER, [Tel_Val] INTEGER, [Anzeigetyp_ID] INTEGER, [Einheit_ID] INTEGER, [Uebersetzungs_ID] TEXT);

CREATE TABLE [LogInfo] ([LogInfo_ID] INTEGER PRIMARY KEY, [DP_ID] INTEGER, [Visu_ID] INTEGER, [PositionInListe] INTEGER, [Tel_ID] INTEGER, [Tel_Val] INTEGER, [Einheit_ID] INTEGER, [Uebersetzungs_ID] TEXT, [Parameter_ID] TEXT, [Anzeigetyp_ID] INTEGER, [Auswahlliste_ID] INTEGER);
INSERT INTO [LogInfo] VALUES (1, 1, 5, 1, 4, 2, 4, 't_Netzspannung', '0', 288, 0);
INSERT INTO [LogInfo] VALUES (2, 1, 5, 2, 5, 2, 7, 't_Motortemperatur', '0', 288, 0);
INSERT INTO [LogInfo] VALUES (3, 1, 5, 3, 2, 200, 23, 't_MotorEin', '0', 288, 0);

CREATE TABLE [StatusUniversell] ([ID] INTEGER PRIMARY KEY, [Anzeige_ID] INTEGER, [LED_ID] INTEGER, [Wert] INTEGER, [Uebersetzungs_ID] TEXT);
INSERT INTO [StatusUniversell] VALUES (1, 1, 1, 0, 'b_Out');
INSERT INTO [StatusUniversell] VALUES (2, 1, 2, 1, 'b_On');

CREATE TABLE [DiagrammUniversell] ([DiagrammInfo_ID] INTEGER PRIMARY KEY, [AnzahlBalken] INTEGER, [Multiplikator] REAL, [Divisor] REAL, [Uebersetzungs_ID] TEXT);

CREATE TABLE [Fehlerliste] ([Fehlerliste_ID] INTEGER PRIMARY KEY, [DP_ID] INTEGER, [Fehlernummer] INTEGER, [Uebersetzungs_ID] TEXT, [Uebersetzungs_ID_lang] TEXT, [Art] INTEGER, [FW_IDs] TEXT);
INSERT INTO [Fehlerliste] VALUES (1, 1, 1, 'f_Fehler_001', 'f_Fehler_001_lang', 1, NULL);
INSERT INTO [Fehlerliste] VALUES (2, 1, 2, 'f_Fehler_002', 'f_Fehler_002_lang', 1, '1');
INSERT INTO [Fehlerliste] VALUES (3, 1, 3, 'f_Fehler_003', 'f_Fehler_003_lang', 1, NULL);
INSERT INTO [Fehlerliste] VALUES (4, 1, 4, 'f_Fehler_004', 'f_Fehler_004_lang', 3, NULL);

CREATE TABLE [FehlerFreierWert] ([FW_ID] INTEGER PRIMARY KEY, [BitsVon] INTEGER, [BitsBis] INTEGER, [Multiplikator] REAL, [Divisor] REAL, [Einheit_ID] INTEGER, [Uebersetzungs_ID] TEXT);
INSERT INTO [FehlerFreierWert] VALUES (1, 0, 7, 2.0, 1.0, 4, 't_Netzspannung');

CREATE TABLE [ErwFSpeicherInfo] ([ErwFSpeicherInfo_ID] INTEGER PRIMARY KEY, [DP_ID] INTEGER, [Visu_ID] INTEGER, [PositionInListe] INTEGER, [Anzeigetyp_ID] INTEGER, [Einheit_ID] INTEGER, [Parameter_ID] TEXT, [Uebersetzungs_ID] TEXT);

CREATE TABLE [ParaDaten] ([Parameter_ID] INTEGER PRIMARY KEY, [Gruppe_ID] INTEGER, [Sort] INTEGER, [Datentypen_ID] INTEGER, [Einheit_ID] INTEGER, [Multiplikator] REAL, [Divisor] REAL, [Formatierung] TEXT, [VisuIDs] TEXT, [Regel_IDs] TEXT);
-- Gerätedaten, die der Updater liest (Gruppe 0: ohne Gruppeninfo, daher auf keiner Parameterseite)
INSERT INTO [ParaDaten] VALUES (1, 0, 1, 46, 0, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (2, 0, 2, 46, 0, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (7, 0, 3, 46, 0, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (500, 0, 4, 46, 0, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (504, 0, 5, 46, 0, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (100, 1, 1, 46, 2, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (101, 1, 2, 46, 1, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (102, 1, 3, 46, 2, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (103, 1, 4, 59, 0, 1.0, 1.0, 'b_AutoMode/b_ManualMode', '5', NULL);
INSERT INTO [ParaDaten] VALUES (104, 1, 5, 59, 0, 1.0, 1.0, 'x_Deaktiviert/x_Aktiv', '5', NULL);
INSERT INTO [ParaDaten] VALUES (105, 1, 6, 59, 0, 1.0, 1.0, 'x_Deaktiviert/x_Aktiv', '5', NULL);
INSERT INTO [ParaDaten] VALUES (110, 2, 1, 46, 4, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (111, 2, 2, 46, 4, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (112, 2, 3, 45, 7, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (113, 2, 4, 45, 7, 1.0, 1.0, '%5d', '5', '1');
INSERT INTO [ParaDaten] VALUES (114, 2, 5, 46, 13, 1.0, 1.0, '%5d', '5', NULL);
INSERT INTO [ParaDaten] VALUES (115, 2, 6, 46, 13, 1.0, 1.0, '%5d', '5', NULL);

CREATE TABLE [ParaRegeln] ([Parameter_Regel_ID] INTEGER PRIMARY KEY, [Regel] TEXT, [Uebersetzungs_ID] TEXT);
INSERT INTO [ParaRegeln] VALUES (1, '$113<=$112', 'r_Regel_001');

CREATE TABLE [ParaGruppenInfo] ([Gruppeninfo_ID] INTEGER PRIMARY KEY, [DP_ID] INTEGER, [Visu_ID] INTEGER, [Gruppe_ID] INTEGER, [Sort] INTEGER, [Uebersetzungs_ID] TEXT);
INSERT INTO [ParaGruppenInfo] VALUES (1, 1, 5, 1, 1, 'p_g_0001');
INSERT INTO [ParaGruppenInfo] VALUES (2, 1, 5, 2, 2, 'p_g_0002');

CREATE TABLE [ParaFormat] ([ID] INTEGER PRIMARY KEY, [DP_ID] INTEGER, [VisuID] INTEGER, [ParameterID] INTEGER, [Formatierung] TEXT, [DatentypenID] INTEGER, [UebersetzungsID] TEXT);
INSERT INTO [ParaFormat] VALUES (1, 1, 5, 100, '%5d', 0, 'p_b_00100');
INSERT INTO [ParaFormat] VALUES (2, 1, 5, 101, '%5d', 0, 'p_b_00101');
INSERT INTO [ParaFormat] VALUES (3, 1, 5, 102, '%5d', 0, 'p_b_00102');
INSERT INTO [ParaFormat] VALUES (4, 1, 5, 103, 'b_AutoMode/b_ManualMode', 0, 'p_b_00103');
INSERT INTO [ParaFormat] VALUES (5, 1, 5, 104, 'x_Deaktiviert/x_Aktiv', 0, 'p_b_00104');
INSERT INTO [ParaFormat] VALUES (6, 1, 5, 105, 'x_Deaktiviert/x_Aktiv', 0, 'p_b_00105');
INSERT INTO [ParaFormat] VALUES (7, 1, 5, 110, '%5d', 0, 'p_b_00110');
INSERT INTO [ParaFormat] VALUES (8, 1, 5, 111, '%5d', 0, 'p_b_00111');
INSERT INTO [ParaFormat] VALUES (9, 1, 5, 112, '%5d', 0, 'p_b_00112');
INSERT INTO [ParaFormat] VALUES (10, 1, 5, 113, '%5d', 0, 'p_b_00113');
INSERT INTO [ParaFormat] VALUES (11, 1, 5, 114, '%5d', 0, 'p_b_00114');
INSERT INTO [ParaFormat] VALUES (12, 1, 5, 115, '%5d', 0, 'p_b_00115');

CREATE TABLE [ParaDisable] ([ID] INTEGER PRIMARY KEY, [ID_ParaFormat] INTEGER, [Wert] INTEGER);

CREATE TABLE [DemoGeraete] ([DemoGeraete_ID] INTEGER PRIMARY KEY, [ArtikelNr] TEXT, [ArtikelName] TEXT, [Filter] TEXT);
INSERT INTO [DemoGeraete] VALUES (1, '22 A 481 P001', 'INT69 Diagnose P', '1;2;6;7;8;9');

-- Telegramme des Demogeräts, wie das Gerät sie sendet, ohne STX und CR: Adresse 1, Register (2 Hex), Wert1 (4 Hex), Wert2 (4 Hex),
-- Prüfzeichen (2 Hex: Zweierkomplement der Summe der ASCII-Codes von Register bis Wert2, Helpers.CheckLRC)
CREATE TABLE [DemoDaten] ([DemoDaten_ID] INTEGER PRIMARY KEY, [DemoGeraete_ID] INTEGER, [Befehlscode] INTEGER, [Wert] TEXT);
INSERT INTO [DemoDaten] VALUES (1, 1, 0, '100050001E104');   -- Register 0: Visu-ID 5 im High-Byte von Wert1, Artikel-Hauptnummer 481
INSERT INTO [DemoDaten] VALUES (2, 1, 1, '1010012D687F3');   -- Register 1: Seriennummer 1234567
INSERT INTO [DemoDaten] VALUES (3, 1, 7, '1070203000014');   -- Register 7: Firmware 2.3
INSERT INTO [DemoDaten] VALUES (4, 1, 9, '1092711001605');   -- Register 9: Wert1 > 9999: parametrierbar, Unternummer 001 (P001); Vorsatz 22
INSERT INTO [DemoDaten] VALUES (5, 1, 2, '102000000011D');   -- Register 2: Modulstatus Bit 0 = ein (grün), Motor ein
INSERT INTO [DemoDaten] VALUES (6, 1, 4, '10400E60032FC');   -- Register 4: Netzspannung 230 V, Netzfrequenz 50 Hz
INSERT INTO [DemoDaten] VALUES (7, 1, 5, '1050041000016');   -- Register 5: Motortemperatur 65 °C
INSERT INTO [DemoDaten] VALUES (8, 1, 13, '10D04D20000F2');   -- Register 13: Betriebsstunden 1234 h
INSERT INTO [DemoDaten] VALUES (9, 1, 14, '10E000005F0F0');   -- Register 14: Schaltspiele 1520
INSERT INTO [DemoDaten] VALUES (10, 1, 20, '11400000E1005');   -- Register 20: Betrieb 600 min (Wert/6)
INSERT INTO [DemoDaten] VALUES (11, 1, 21, '115000007080B');   -- Register 21: Stillstand 300 min
INSERT INTO [DemoDaten] VALUES (12, 1, 22, '116000002D003');   -- Register 22: Anlauf 120 min
INSERT INTO [DemoDaten] VALUES (13, 1, 23, '1170000016809');   -- Register 23: Störung 60 min
INSERT INTO [DemoDaten] VALUES (14, 1, 80, '1500002001E03');   -- Register 80: Ereignis 1: Fehler 2 (Unterspannung), Zeitversatz 30
INSERT INTO [DemoDaten] VALUES (15, 1, 81, '1510064000010');   -- Register 81: Ereignis 1: Zusatzspeicher 100 (x 2 = 200 V)
INSERT INTO [DemoDaten] VALUES (41, 1, 82, '1520001005A02');   -- Register 82: Ereignis 2: Fehler 1 (Motortemperatur), Zeitversatz 90
INSERT INTO [DemoDaten] VALUES (42, 1, 83, '15300008A85F2');   -- Register 83: Ereignis 2: Zeitverhalten 8A85: Motor läuft 2 s, davor 1 s Stillstand

-- Parameter des Demogeräts als Antworttelegramme ohne STX und CR: Kennung E, Befehl (2E lesbar, 30 schreibbar),
-- Nummer, Wert, Min, Max (je 4 Hex), Prüfzeichen (4 Hex, Helpers.GetCRC über die Zeichen nach der Kennung)
CREATE TABLE [DemoPara] ([DemoPara_ID] INTEGER PRIMARY KEY, [DemoGeraete_ID] INTEGER, [Befehl] TEXT, [Wert] TEXT);
INSERT INTO [DemoPara] VALUES (1, 1, '30', 'E300064000500000258C692');   -- Parameter 100 = 5 (0..600)
INSERT INTO [DemoPara] VALUES (2, 1, '30', 'E30006500030000003CD243');   -- Parameter 101 = 3 (0..60)
INSERT INTO [DemoPara] VALUES (3, 1, '30', 'E300066000A0000012C745B');   -- Parameter 102 = 10 (0..300)
INSERT INTO [DemoPara] VALUES (4, 1, '30', 'E3000670000000000017E47');   -- Parameter 103 = 0 (0..1)
INSERT INTO [DemoPara] VALUES (5, 1, '30', 'E3000680001000000015436');   -- Parameter 104 = 1 (0..1)
INSERT INTO [DemoPara] VALUES (6, 1, '30', 'E3000690001000000011155');   -- Parameter 105 = 1 (0..1)
INSERT INTO [DemoPara] VALUES (7, 1, '30', 'E30006E00BE009600DC57BE');   -- Parameter 110 = 190 (150..220)
INSERT INTO [DemoPara] VALUES (8, 1, '30', 'E30006F010400F00122B7C2');   -- Parameter 111 = 260 (240..290)
INSERT INTO [DemoPara] VALUES (9, 1, '30', 'E30007000500000007805E0');   -- Parameter 112 = 80 (0..120)
INSERT INTO [DemoPara] VALUES (10, 1, '30', 'E300071006400000082DCD7');   -- Parameter 113 = 100 (0..130)
INSERT INTO [DemoPara] VALUES (11, 1, '30', 'E300072223800004E20F4CB');   -- Parameter 114 = 8760 (0..20000)
INSERT INTO [DemoPara] VALUES (12, 1, '2E', 'E2E007304D20000FFFFBF88');   -- Parameter 115 = 1234 (0..65535)

CREATE TABLE [AppReleaseNotes] ([ID] INTEGER PRIMARY KEY, [AppVariante_ID] TEXT, [Version] TEXT, [Datum] TEXT, [Typ] INTEGER, [Key] TEXT);
-- Versionshinweise der App-Version 1.0.0 für alle Varianten; Typ: 1 neue Funktionen, 2 Fehlerbehebungen, 3 Oberfläche, 4 Datenbank.
INSERT INTO [AppReleaseNotes] VALUES (1, '0;1;2;3;4', '1.0.0', '01.12.2026', 1, 'b_ReleaseNotes_F1');
INSERT INTO [AppReleaseNotes] VALUES (2, '0;1;2;3;4', '1.0.0', '01.12.2026', 1, 'b_ReleaseNotes_F2');
INSERT INTO [AppReleaseNotes] VALUES (3, '0;1;2;3;4', '1.0.0', '01.12.2026', 2, 'b_ReleaseNotes_B1');
INSERT INTO [AppReleaseNotes] VALUES (4, '0;1;2;3;4', '1.0.0', '01.12.2026', 3, 'b_ReleaseNotes_U1');
INSERT INTO [AppReleaseNotes] VALUES (5, '0;1;2;3;4', '1.0.0', '01.12.2026', 4, 'b_ReleaseNotes_D1');

CREATE TABLE [Texte] ([Uebersetzungs_ID] TEXT PRIMARY KEY, [de] TEXT, [en] TEXT, [es] TEXT, [fr] TEXT, [it] TEXT, [ko] TEXT, [pt] TEXT, [ru] TEXT, [tr] TEXT, [zh] TEXT, [cs] TEXT);
INSERT INTO [Texte] VALUES ('??', '??', '??', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('Motor runs', 'Motor läuft', 'Motor runs', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('Motor stands', 'Motor steht', 'Motor stands', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('Startphase', 'Startphase', 'Start phase', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('Stopphase', 'Stoppphase', 'Stop phase', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('Zeit', 'Zeit', 'Time', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_AIDiagnosis', 'KI-Diagnose', 'AI diagnosis', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_AIThinking', 'Die KI denkt nach ...', 'The AI is thinking ...', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Activated', 'Aktiviert', 'Activated', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Active', 'Aktiv', 'Active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_AdditionalDiagram', 'Zusätzliches Diagramm', 'Additional diagram', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_AdditionalLinks', 'Weitere Links', 'Additional links', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_AktuellesEreignis', 'Aktuelles Ereignis', 'Current event', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ArticleNumber', 'Artikelnummer', 'Article number', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Asymmetrie', 'Asymmetrie', 'Asymmetry', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_AutoMode', 'Automatikbetrieb', 'Automatic mode', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Back', 'Zurück', 'Back', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Bimetall Aktiv', 'Bimetall aktiv', 'Bimetal active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CanNotLoadDeviceData', 'Die Gerätedaten können nicht geladen werden.', 'The device data cannot be loaded.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CanNotLoadKPDPara', 'Die Parameter der KPD-Datei können nicht geladen werden.', 'The parameters of the KPD file cannot be loaded.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Cancel', 'Abbrechen', 'Cancel', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CapturePhoto', 'Foto aufnehmen', 'Take photo', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ChangeParameter', 'Parameter ändern', 'Change parameter', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CheckInternetConnection', 'Bitte die Internetverbindung prüfen.', 'Please check the internet connection.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ChooseKDDFile', 'KDD-Datei wählen', 'Choose KDD file', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CleanDiagramm', 'Diagramm leeren', 'Clear diagram', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Clear', 'Leeren', 'Clear', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CompressorSearch', 'Verdichtersuche', 'Compressor search', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CompressorSelection', 'Verdichterauswahl', 'Compressor selection', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Continue', 'Weiter', 'Continue', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Copy', 'Kopieren', 'Copy', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Critical', 'Kritisch', 'Critical', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CurrentOperationConditions', 'Aktuelle Betriebszustände', 'Current operating conditions', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CurrentParameterConditions', 'Aktuelle Parameter', 'Current parameters', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Customer', 'Kunde', 'Customer', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_CustomerDevice', 'Kundendaten', 'Customer data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DP_ID', 'DP-ID', 'DP ID', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DataManagement', 'Datenverwaltung', 'Data management', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DataNotWritten', 'Die Daten wurden nicht geschrieben.', 'The data were not written.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DatabaseNotLoaded', 'Die Datenbank konnte nicht geladen werden.', 'The database could not be loaded.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Datasheet', 'Datenblatt', 'Data sheet', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DatpathDevice', 'Datenpfad des Geräts', 'Data path of the device', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DemodataSelection', 'Demodaten', 'Demo data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Description', 'Beschreibung', 'Description', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DevInformation', 'Geräteinformationen', 'Device information', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DeviceDocumentation', 'Gerätedokumentation', 'Device documentation', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DeviceDocuments', 'Gerätedokumente', 'Device documents', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DeviceInformation', 'Geräteinformation', 'Device information', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DeviceMenu', 'Gerätemenü', 'Device menu', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DeviceSelection', 'Geräteauswahl', 'Device selection', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DiagnoseMenu', 'Diagnosemenü', 'Diagnosis menu', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_DiagnosticData', 'Diagnosedaten', 'Diagnostic data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Error', 'Fehler', 'Error', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ErrorNumberNotAvailable', 'Fehlernummer nicht vorhanden', 'Error number not available', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Errorlist', 'Fehlerliste', 'Error list', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_EstimatedTime', 'Geschätzter Zeitpunkt:', 'Estimated time:', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ExtendedDatamanagement', 'Erweiterte Datenverwaltung', 'Extended data management', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_FailedKPDPW', 'Das Passwort der KPD-Datei ist falsch.', 'The password of the KPD file is wrong.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Fehlernummer', 'Fehlernummer', 'Error number', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_FirmawareFlashen', 'Firmware flashen', 'Flash firmware', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_FirmwareBuildNr', 'Firmware-Buildnummer', 'Firmware build number', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_FirmwareVersion', 'Firmwareversion', 'Firmware version', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Help', 'Hilfe', 'Help', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_HelpTextDeviceDocumentation', 'Hier finden Sie die Dokumente, Links und den Blinkcode des Geräts.', 'Here you find the documents, links and the flash code of the device.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_HelpTextDeviceInformation', 'Hier sehen Sie die Daten des Geräts und können Kunde, Standort, Anlage und Beschreibung eintragen.', 'Here you see the data of the device and can enter customer, location, system and description.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_HelpTextDeviceSelection', 'Wählen Sie einen Gerätetyp aus der Liste, um seine Dokumentation und Parameter zu sehen.', 'Select a device type from the list to see its documentation and parameters.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_High', 'Hoch', 'High', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Inactive', 'Inaktiv', 'Inactive', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Info', 'Info', 'Info', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_InputFlashCode', 'Blinkcode eingeben', 'Enter flash code', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_JumpBackToOverview', 'Zurück zur Übersicht', 'Back to overview', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_KPDPW', 'Bitte das Passwort der KPD-Datei eingeben.', 'Please enter the password of the KPD file.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_KeineAngabe', 'k. A.', 'n/a', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Live Diagnose', 'Live-Diagnose', 'Live diagnosis', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_LiveDiagnoseStartButton', 'Live-Diagnose starten', 'Start live diagnosis', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_LiveDiagnoseStopButton', 'Live-Diagnose stoppen', 'Stop live diagnosis', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_LoadingDevice', 'Gerät wird geladen ...', 'Loading device ...', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_LocalFolder', '(lokaler Ordner)', '(local folder)', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Location', 'Standort', 'Location', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Locked', 'Gesperrt', 'Locked', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Low', 'Niedrig', 'Low', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Manual', 'Bedienungsanleitung', 'Manual', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ManualMode', 'Handbetrieb', 'Manual mode', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Message', 'Meldung', 'Message', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Modbus', 'Modbus', 'Modbus', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_No', 'Nein', 'No', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_NoSelectedFileAvailable', 'Keine Datei ausgewählt.', 'No file selected.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_NotActivated', 'Nicht aktiviert', 'Not activated', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_NotAvailable', 'Nicht verfügbar', 'Not available', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_NotDefined', 'Nicht definiert', 'Not defined', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_NotTriggered', 'Nicht ausgelöst', 'Not triggered', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_NumberFlashCycles', 'Anzahl der Blinkzyklen', 'Number of flash cycles', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OK', 'OK', 'OK', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_On', 'Ein', 'On', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OnlyAvailableUSB', 'Nur über USB verfügbar.', 'Only available via USB.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Open', 'Öffnen', 'Open', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenBrowser', 'Im Browser öffnen', 'Open in browser', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenDatabase', 'Datenbank öffnen', 'Open database', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenDatabaseHint', 'Gerätedatenbank diagnose.kdb laden', 'Load the device database diagnose.kdb', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenFile', 'Datei öffnen', 'Open file', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenINTspectionMemory', 'INTspection-Speicher öffnen', 'Open INTspection memory', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenINTspectionMemoryHint', 'Gespeicherten INTspection-Speicher laden', 'Load a saved INTspection memory', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenLiveData', 'Live-Daten öffnen', 'Open live data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenLiveDataHint', 'Aufgezeichnete Live-Daten (CSV) laden', 'Load recorded live data (CSV)', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Openkdd', 'KDD öffnen', 'Open KDD', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenkddHint', 'Gespeicherte Diagnosedaten laden', 'Load saved diagnostic data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Openkpd', 'KPD öffnen', 'Open KPD', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenkpdHint', 'Gespeicherte Parameterdaten laden', 'Load saved parameter data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Openkpf', 'KPF öffnen', 'Open KPF', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OpenkpfHint', 'Parameterdatei laden', 'Load a parameter file', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OrangeGreen', 'Orange/Grün', 'Orange/green', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_OrangeRed', 'Orange/Rot', 'Orange/red', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Out', 'Aus', 'Off', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Overview', 'Übersicht', 'Overview', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Overvoltage', 'Überspannung', 'Overvoltage', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_PEFileNumber', 'PE-Dateinummer', 'PE file number', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_PT100 Aktiv', 'PT100 aktiv', 'PT100 active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_PT1000 Aktiv', 'PT1000 aktiv', 'PT1000 active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_PTC Aktiv', 'PTC aktiv', 'PTC active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_PTCSensor', 'PTC-Sensor', 'PTC sensor', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_PTCplusSensor', 'PTC+-Sensor', 'PTC+ sensor', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ParaInfo', 'Die Parameter werden über die Schnittstelle gelesen und geschrieben.', 'The parameters are read and written through the interface.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ParameterData', 'Parameterdaten', 'Parameter data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ParameterLaden', 'Parameter laden', 'Load parameters', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ParameterLesen', 'Parameter lesen', 'Read parameters', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ParameterMenu', 'Parametermenü', 'Parameter menu', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ParameterSchreiben', 'Parameter schreiben', 'Write parameters', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ParameterSend', 'Parameter senden', 'Send parameters', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Parameterisation', 'Parametrierung', 'Parameterisation', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Parameterliste', 'Parameterliste', 'Parameter list', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_PickPhoto', 'Foto auswählen', 'Choose photo', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ProductPage', 'Produktseite', 'Product page', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_PromptUserInput', 'Ihre Frage ...', 'Your question ...', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ProzessorLoeschen', 'Prozessor löschen', 'Erase processor', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Rastereinstellung', 'Rastereinstellung', 'Grid setting', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReadParameter', 'Parameter lesen', 'Read parameters', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReceivedTelegramms', 'Empfangene Telegramme', 'Received telegrams', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_RefreshEventMemory', 'Ereignisspeicher aktualisieren', 'Refresh event memory', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_RefreshTime', 'Zeit aktualisieren', 'Refresh time', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotes', 'Versionshinweise', 'Release notes', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotesBugs', 'Fehlerbehebungen', 'Bug fixes', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotesDBUpdate', 'Datenbank', 'Database', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotesFeatures', 'Neue Funktionen', 'New features', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotesUI', 'Oberfläche', 'User interface', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotes_B1', 'Die Seiten zeigen ihre Texte in der gewählten Sprache', 'The pages show their texts in the chosen language', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotes_D1', 'Gerätefamilie A481 mit Demogerät', 'Device family A481 with a demo device', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotes_F1', 'Live-Daten mit Diagramm und CSV-Protokoll', 'Live data with chart and CSV log', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotes_F2', 'KI-Diagnose im Chat (OpenAI, Anthropic, DeepSeek)', 'AI diagnosis chat (OpenAI, Anthropic, DeepSeek)', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ReleaseNotes_U1', 'Updater und Versionshinweise im Menü', 'Updater and release notes in the menu', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ResetDevice', 'Gerät zurücksetzen', 'Reset device', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Save', 'Speichern', 'Save', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SaveDataLog', 'Daten-Log speichern', 'Save data log', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SaveDataLogHint', 'Protokoll der empfangenen Telegramme speichern', 'Save the log of the received telegrams', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SaveDiagnoseLog', 'Diagnose-Log speichern', 'Save diagnosis log', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SaveDiagnoseLogHint', 'Fehlerprotokoll der App speichern', 'Save the error log of the app', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SaveFile', 'Datei speichern', 'Save file', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SavedAt', 'Gespeichert unter:', 'Saved at:', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Savekdd', 'KDD speichern', 'Save KDD', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SavekddHint', 'Diagnosedaten des Geräts speichern', 'Save the diagnostic data of the device', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Savekpd', 'KPD speichern', 'Save KPD', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SavekpdHint', 'Parameterdaten des Geräts speichern', 'Save the parameter data of the device', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Savekpf', 'KPF speichern', 'Save KPF', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SavekpfHint', 'Parameter des Geräts als Parameterdatei speichern', 'Save the parameters of the device as a parameter file', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Scan', 'Suchen', 'Scan', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SearchArticleNumber', 'Artikelnummer suchen', 'Search article number', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SearchDeviceName', 'Gerätename suchen', 'Search device name', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Send', 'Senden', 'Send', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SendParameter', 'Parameter senden', 'Send parameters', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SensorNameNotDefined', 'Sensor nicht definiert', 'Sensor not defined', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Sensortyp_AMS', 'AMS', 'AMS', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Sensortyp_AMS2', 'AMS2', 'AMS2', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Sensortyp_AMS_PTC', 'AMS/PTC', 'AMS/PTC', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Sensortyp_PTC', 'PTC', 'PTC', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SerialNumber', 'Seriennummer', 'Serial number', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SortArticleNumber', 'Nach Artikelnummer sortiert', 'Sorted by article number', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SortBy', 'Sortieren nach', 'Sort by', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SortDeviceName', 'Nach Gerätename sortiert', 'Sorted by device name', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SpannungAusschalten', 'Spannung ausschalten', 'Switch off voltage', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_SpannungEinschalten', 'Spannung einschalten', 'Switch on voltage', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Start', 'Start', 'Start', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_System', 'Anlage', 'System', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Triggered', 'Ausgelöst', 'Triggered', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_TypError', 'Typfehler', 'Type error', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Unbestimmt', 'Unbestimmt', 'Undetermined', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Undervoltage', 'Unterspannung', 'Undervoltage', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Unlocked', 'Entsperrt', 'Unlocked', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_UpdateEventlist', 'Ereignisliste wird aktualisiert ...', 'Updating event list ...', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_UpdateEventlistFailed', 'Die Ereignisliste konnte nicht aktualisiert werden.', 'The event list could not be updated.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_UpdateEventlistFailedTimeout ', 'Zeitüberschreitung beim Aktualisieren der Ereignisliste.', 'Timeout while updating the event list.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Updater', 'Updater', 'Updater', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Updating', 'Aktualisiere ...', 'Updating ...', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_VentilAuto', 'Ventil automatisch', 'Valve automatic', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_VentilOffen', 'Ventil offen', 'Valve open', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Visu_ID', 'Visu-ID', 'Visu ID', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Wait', 'Bitte warten', 'Please wait', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Warning', 'Warnung', 'Warning', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_WriteParameterData', 'Parameterdaten schreiben', 'Write parameter data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_WrongDatabase', 'Falsche Datenbank', 'Wrong database', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_WrongFileFormat', 'Falsches Dateiformat', 'Wrong file format', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_WrongFileFormatCsv', 'Falsches Dateiformat, erwartet wird eine CSV-Datei.', 'Wrong file format, a CSV file is expected.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_WrongFileFormatKdb', 'Falsches Dateiformat, erwartet wird diagnose.kdb.', 'Wrong file format, diagnose.kdb is expected.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Yes', 'Ja', 'Yes', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_Zeitbasis', 's Zeitbasis', 's time base', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_active', 'aktiv', 'active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_ext. Relais Aktiv', 'Ext. Relais aktiv', 'Ext. relay active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_keineAngabe', 'k. A.', 'n/a', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_liveDataHintWinUI', 'Die Live-Daten werden aufgezeichnet, solange die Seite offen ist.', 'The live data are recorded as long as the page is open.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('b_nicht geschrieben', 'Nicht geschrieben:', 'Not written:', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('before', 'davor', 'before', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('c_leer', 'Für diesen Blinkcode ist keine Meldung hinterlegt.', 'No message is stored for this flash code.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('c_xeer', 'Bitte den Blinkcode eingeben.', 'Please enter the flash code.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('d_Betriebsart_001', 'Betrieb', 'Running', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('d_Betriebsart_002', 'Stillstand', 'Standstill', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('d_Betriebsart_003', 'Anlauf', 'Start-up', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('d_Betriebsart_004', 'Störung', 'Fault', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('datF_critical', 'kritisch', 'critical', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('datF_high', 'hoch', 'high', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('datF_low', 'niedrig', 'low', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Ah', 'Ah', 'Ah', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Ampere', 'A', 'A', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Bar', 'bar', 'bar', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_DI', 'DI', 'DI', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Day', 'Tage', 'days', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_GradCelsius', '°C', '°C', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_GradFahrenheit', '°F', '°F', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Gramm', 'g', 'g', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Hertz', 'Hz', 'Hz', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Hour', 'h', 'h', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_K', 'K', 'K', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_K_s', 'K/s', 'K/s', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Minute', 'min', 'min', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Ohm', 'Ω', 'Ω', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_PSI', 'psi', 'psi', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Prozent', '%', '%', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Second', 's', 's', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Sekunde', 's', 's', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_Volt', 'V', 'V', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_W', 'W', 'W', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_in_s', 'in/s', 'in/s', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_kOhm', 'kΩ', 'kΩ', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_kVA', 'kVA', 'kVA', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_kW', 'kW', 'kW', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_kWh', 'kWh', 'kWh', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_kvar', 'kvar', 'kvar', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_kvarh', 'kvarh', 'kvarh', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_mAmpere', 'mA', 'mA', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_m_s', 'm/s', 'm/s', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('e_mm_s', 'mm/s', 'mm/s', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_Fehler_001', 'Motortemperatur zu hoch', 'Motor temperature too high', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_Fehler_001_lang', 'Der PTC-Fühler im Motor hat ausgelöst. Kühlung und Belastung des Motors prüfen.', 'The PTC sensor in the motor has tripped. Check cooling and load of the motor.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_Fehler_002', 'Unterspannung', 'Undervoltage', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_Fehler_002_lang', 'Die Netzspannung lag unter der Grenze (Parameter 110). Versorgung prüfen.', 'The supply voltage was below the limit (parameter 110). Check the supply.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_Fehler_003', 'Phasenfehler', 'Phase fault', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_Fehler_003_lang', 'Eine Phase fehlt oder die Drehrichtung ist falsch. Anschluss prüfen.', 'A phase is missing or the rotation is wrong. Check the connection.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_Fehler_004', 'Wartung fällig', 'Maintenance due', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_Fehler_004_lang', 'Das Wartungsintervall (Parameter 114) ist abgelaufen.', 'The maintenance interval (parameter 114) has expired.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_NiveauGut', 'Niveau gut', 'Level good', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('f_NiveauNiedrig', 'Niveau niedrig', 'Level low', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('fra_we_Sekunde', 'Sekunde', 'Second', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('i_Kein RENTADEX Gateway gefunden', 'Kein RENTADEX-Gateway gefunden', 'No RENTADEX gateway found', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('legende_diagramm2', 'Zeit', 'Time', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00001', 'Seriennummer (Low)', 'Serial number (low)', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00002', 'Seriennummer (High)', 'Serial number (high)', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00007', 'Softwareversion', 'Software version', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00500', 'Fertigungsstatus', 'Production status', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00504', 'PE-Nummer', 'PE number', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00100', 'Einschaltverzögerung', 'Switch-on delay', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00101', 'Wiedereinschaltsperre', 'Restart lockout', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00102', 'Nachlaufzeit', 'Run-on time', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00103', 'Betriebsart', 'Operating mode', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00104', 'Anlaufüberwachung', 'Start-up monitoring', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00105', 'Phasenüberwachung', 'Phase monitoring', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00110', 'Unterspannungsgrenze', 'Undervoltage limit', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00111', 'Überspannungsgrenze', 'Overvoltage limit', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00112', 'Temperatur Warnschwelle', 'Temperature warning threshold', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00113', 'Temperatur Abschaltschwelle', 'Temperature cut-off threshold', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00114', 'Wartungsintervall', 'Maintenance interval', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_b_00115', 'Betriebsstunden seit Wartung', 'Operating hours since maintenance', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_f_3000', 'Das Gerät kennt den Parameter nicht.', 'The device does not know the parameter.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_f_3001', 'Das Gerät lehnt den Wert ab.', 'The device refuses the value.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_f_9001', 'Das Gerät antwortet nicht.', 'The device does not answer.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_g_0000', 'Gerätedaten', 'Device data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_g_0001', 'Schaltverhalten', 'Switching behaviour', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_g_0002', 'Überwachung', 'Monitoring', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00100', 'Einschaltverzögerung, Einstellbereich 0 bis 600', 'Switch-on delay, setting range 0 to 600', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00101', 'Wiedereinschaltsperre, Einstellbereich 0 bis 60', 'Restart lockout, setting range 0 to 60', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00102', 'Nachlaufzeit, Einstellbereich 0 bis 300', 'Run-on time, setting range 0 to 300', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00103', 'Betriebsart, Einstellbereich 0 bis 1', 'Operating mode, setting range 0 to 1', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00104', 'Anlaufüberwachung, Einstellbereich 0 bis 1', 'Start-up monitoring, setting range 0 to 1', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00105', 'Phasenüberwachung, Einstellbereich 0 bis 1', 'Phase monitoring, setting range 0 to 1', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00110', 'Unterspannungsgrenze, Einstellbereich 150 bis 220', 'Undervoltage limit, setting range 150 to 220', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00111', 'Überspannungsgrenze, Einstellbereich 240 bis 290', 'Overvoltage limit, setting range 240 to 290', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00112', 'Temperatur Warnschwelle, Einstellbereich 0 bis 120', 'Temperature warning threshold, setting range 0 to 120', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00113', 'Temperatur Abschaltschwelle, Einstellbereich 0 bis 130', 'Temperature cut-off threshold, setting range 0 to 130', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00114', 'Wartungsintervall, Einstellbereich 0 bis 20000', 'Maintenance interval, setting range 0 to 20000', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('p_h_00115', 'Betriebsstunden seit Wartung, Einstellbereich 0 bis 65535', 'Operating hours since maintenance, setting range 0 to 65535', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('r_Regel_001', 'Die Abschaltschwelle muss über der Warnschwelle liegen.', 'The cut-off threshold must be above the warning threshold.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('s_Motorschutz', 'Motorschutz', 'Motor protection', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('s_Uebersicht', 'Übersicht', 'Overview', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Betriebsstunden', 'Betriebsstunden', 'Operating hours', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Ereignisspeicher', 'Ereignisspeicher', 'Event memory', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_LiveDaten', 'Live-Daten', 'Live data', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Modulstatus', 'Modulstatus', 'Module status', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Motor', 'Motor', 'Motor', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_MotorEin', 'Motor ein', 'Motor on', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Motortemperatur', 'Motortemperatur', 'Motor temperature', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Netzfrequenz', 'Netzfrequenz', 'Supply frequency', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Netzspannung', 'Netzspannung', 'Supply voltage', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Schaltspiele', 'Schaltspiele', 'Switching cycles', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('t_Betriebsarten', 'Betriebsarten', 'Operating modes', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('h_Motorschutz', 'Motorschutz: Modulstatus, Messwerte, Betriebsarten, Ereignisspeicher und Live-Daten des Motorschutzmoduls.', 'Motor protection: module status, measured values, operating modes, event memory and live data of the motor protection module.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('h_Uebersicht', 'Übersicht: der gesammelte Status jedes Moduls und die wichtigsten Werte. Ein Modul antippen, um es zu öffnen.', 'Overview: the collected status of each module and the main values. Tap a module to open it.', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('h_Motortemperatur', 'Temperatur der Motorwicklung, gültiger Bereich', 'Temperature of the motor winding, valid range', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Aktiv', 'Aktiv', 'Active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Aktiv1Ph', 'Aktiv 1-phasig', 'Active single-phase', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Aktiv3Ph', 'Aktiv 3-phasig', 'Active three-phase', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_AlleAchasen', 'Alle Achsen', 'All axes', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_BandErreicht', 'Band erreicht', 'Band reached', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_BandVerlassen', 'Band verlassen', 'Band left', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Deaktiviert', 'Deaktiviert', 'Deactivated', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Dhcp', 'DHCP', 'DHCP', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_FU_Betrieb', 'FU-Betrieb', 'VFD operation', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_FalscherSensor', 'Falscher Sensor', 'Wrong sensor', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_GrenzeUeberschreiten', 'Grenze überschritten', 'Limit exceeded', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_GrenzeUnterschreiten', 'Grenze unterschritten', 'Below limit', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Invers Aktiv', 'Invers aktiv', 'Inverse active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Kurzschluss', 'Kurzschluss', 'Short circuit', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_NichtEingeschraubt', 'Nicht eingeschraubt', 'Not screwed in', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_NormallyClosedNC', 'Öffner (NC)', 'Normally closed (NC)', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_NormallyOpendNO', 'Schließer (NO)', 'Normally open (NO)', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Reset', 'Reset', 'Reset', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Schalter Aktiv', 'Schalter aktiv', 'Switch active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Schalter inv Aktiv', 'Schalter invers aktiv', 'Switch inverse active', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Schwelle1_Alarm_Schwelle2_Alarm', 'Schwelle 1 Alarm, Schwelle 2 Alarm', 'Threshold 1 alarm, threshold 2 alarm', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Schwelle1_Warnung', 'Schwelle 1 Warnung', 'Threshold 1 warning', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Schwelle1_Warnung_Schwelle2_Alarm', 'Schwelle 1 Warnung, Schwelle 2 Alarm', 'Threshold 1 warning, threshold 2 alarm', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Schwelle2_Alarm', 'Schwelle 2 Alarm', 'Threshold 2 alarm', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Sinusbetrieb', 'Sinusbetrieb', 'Sine operation', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Statisch', 'Statisch', 'Static', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Unterbrechung_Alarm', 'Unterbrechung Alarm', 'Interruption alarm', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Unterschreiten', 'Unterschreiten', 'Falling below', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_VentilGeschlossen', 'Ventil geschlossen', 'Valve closed', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_VentilOffen', 'Ventil offen', 'Valve open', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Vorhanden', 'Vorhanden', 'Present', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Widerstand unterschreiten', 'Widerstand unterschritten', 'Resistance below limit', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Widerstand überschreiten', 'Widerstand überschritten', 'Resistance above limit', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_XAchase', 'X-Achse', 'X axis', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_YAchase', 'Y-Achse', 'Y axis', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_ZAchase', 'Z-Achse', 'Z axis', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_ablagerung', 'Ablagerung', 'Deposit', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_füllen', 'Füllen', 'Filling', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_langePause', 'Lange Pause', 'Long pause', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_pause', 'Pause', 'Pause', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_sperre', 'Sperre', 'Lock', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_sättigung', 'Sättigung', 'Saturation', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_Überschreiten', 'Überschreiten', 'Exceeding', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [Texte] VALUES ('x_ölVorhanden', 'Öl vorhanden', 'Oil present', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);

COMMIT;