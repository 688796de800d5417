namespace LorvoFen.Properties {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder.
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorvoFen.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à FRUIT0-N.BIN - En version base.
        /// </summary>
        public static string btBaseLabelStateContent {
            get {
                return ResourceManager.GetString("btBaseLabelStateContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à etat_label_maj_base.json.
        /// </summary>
        public static string btLocalBaseLabelFileName {
            get {
                return ResourceManager.GetString("btLocalBaseLabelFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 03/09/2021 11:18:28.
        /// </summary>
        public static string btLocalBaseLabelUpdateDate {
            get {
                return ResourceManager.GetString("btLocalBaseLabelUpdateDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tous.
        /// </summary>
        public static string cmbItLabelAll {
            get {
                return ResourceManager.GetString("cmbItLabelAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauve donnée.
        /// </summary>
        public static string cmbItLabelDataSaving {
            get {
                return ResourceManager.GetString("cmbItLabelDataSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Demande ext. calibration.
        /// </summary>
        public static string cmbItLabelDcal {
            get {
                return ResourceManager.GetString("cmbItLabelDcal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avec session étendue.
        /// </summary>
        public static string cmbItLabelExtended {
            get {
                return ResourceManager.GetString("cmbItLabelExtended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Défaut.
        /// </summary>
        public static string cmbItLabelFault {
            get {
                return ResourceManager.GetString("cmbItLabelFault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Contrôle d&apos;entrée/sortie.
        /// </summary>
        public static string cmbItLabelIoControl {
            get {
                return ResourceManager.GetString("cmbItLabelIoControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture.
        /// </summary>
        public static string cmbItLabelRead {
            get {
                return ResourceManager.GetString("cmbItLabelRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Routine.
        /// </summary>
        public static string cmbItLabelRoutine {
            get {
                return ResourceManager.GetString("cmbItLabelRoutine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Scripts.
        /// </summary>
        public static string cmbItLabelScripts {
            get {
                return ResourceManager.GetString("cmbItLabelScripts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Photo.
        /// </summary>
        public static string cmbItLabelSnapshot {
            get {
                return ResourceManager.GetString("cmbItLabelSnapshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ecriture.
        /// </summary>
        public static string cmbItLabelWrite {
            get {
                return ResourceManager.GetString("cmbItLabelWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non.
        /// </summary>
        public static string cmbItMandatoryFalse {
            get {
                return ResourceManager.GetString("cmbItMandatoryFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Oui.
        /// </summary>
        public static string cmbItMandatoryTrue {
            get {
                return ResourceManager.GetString("cmbItMandatoryTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreurs détectées lors de la vérification des labels déportés sur le siteCentral. Procédez autrement pour valider la conformité des labels!.
        /// </summary>
        public static string ERR_centralBaseLabelDisconnected {
            get {
                return ResourceManager.GetString("ERR_centralBaseLabelDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des doublons détectés en mise à jour des labels déportés!.
        /// </summary>
        public static string ERR_centralBaseLabelWasError {
            get {
                return ResourceManager.GetString("ERR_centralBaseLabelWasError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le site Central et absent: La mise à jour des labels déportés echouée, les labels sont certainement désynchronisés avec les ECU data links!.
        /// </summary>
        public static string ERR_centralBaseLabelWasOffLine {
            get {
                return ResourceManager.GetString("ERR_centralBaseLabelWasOffLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier cloche DDT : absent ou invalide.
        /// </summary>
        public static string ERR_ddtLocal {
            get {
                return ResourceManager.GetString("ERR_ddtLocal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Variante indiquée dans le ddt et non conforme avec le nom du fichier labels!.
        /// </summary>
        public static string ERR_DdtVariantNotMatchLabelFileName {
            get {
                return ResourceManager.GetString("ERR_DdtVariantNotMatchLabelFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lecture fichier ECU.
        /// </summary>
        public static string ERR_ecuError {
            get {
                return ResourceManager.GetString("ERR_ecuError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez cocher un fichier cloche DDT (choix en haut à droite).
        /// </summary>
        public static string ERR_exportDdtFileNotChecked {
            get {
                return ResourceManager.GetString("ERR_exportDdtFileNotChecked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier labels doit être enregistré sous un nom différent du ddt label file.
        /// </summary>
        public static string ERR_exportLabelFileNotSaved {
            get {
                return ResourceManager.GetString("ERR_exportLabelFileNotSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lecture fichier labels.
        /// </summary>
        public static string ERR_labelError {
            get {
                return ResourceManager.GetString("ERR_labelError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Données.
        /// </summary>
        public static string hdData {
            get {
                return ResourceManager.GetString("hdData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Equipement.
        /// </summary>
        public static string hdDeviceName {
            get {
                return ResourceManager.GetString("hdDeviceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Data Id.
        /// </summary>
        public static string hdDidName {
            get {
                return ResourceManager.GetString("hdDidName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Data Id (valeur).
        /// </summary>
        public static string hdDidValue {
            get {
                return ResourceManager.GetString("hdDidValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Défauts.
        /// </summary>
        public static string hdFailureType {
            get {
                return ResourceManager.GetString("hdFailureType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code de défaut.
        /// </summary>
        public static string hdFaultCode {
            get {
                return ResourceManager.GetString("hdFaultCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trame requête.
        /// </summary>
        public static string hdFrame {
            get {
                return ResourceManager.GetString("hdFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture par LID/DID.
        /// </summary>
        public static string hdLidDid {
            get {
                return ResourceManager.GetString("hdLidDid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etat.
        /// </summary>
        public static string hdLinkListStatus {
            get {
                return ResourceManager.GetString("hdLinkListStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Action donnée.
        /// </summary>
        public static string hdListLinkData {
            get {
                return ResourceManager.GetString("hdListLinkData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Service.
        /// </summary>
        public static string hdListLinkService {
            get {
                return ResourceManager.GetString("hdListLinkService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modèle.
        /// </summary>
        public static string hdListLinkTemplate {
            get {
                return ResourceManager.GetString("hdListLinkTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Durée.
        /// </summary>
        public static string hdListLinkTime {
            get {
                return ResourceManager.GetString("hdListLinkTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à N° .
        /// </summary>
        public static string hdOrder {
            get {
                return ResourceManager.GetString("hdOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Service.
        /// </summary>
        public static string hdService {
            get {
                return ResourceManager.GetString("hdService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier de base de données de labels est entrain d&apos;être téléchargé.
        ///Veuillez ré-essayer dans quelques minutes!.
        /// </summary>
        public static string INF_baseLabelLoadInLine {
            get {
                return ResourceManager.GetString("INF_baseLabelLoadInLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recherche de la DDT serveur.
        /// </summary>
        public static string INF_ddtServer {
            get {
                return ResourceManager.GetString("INF_ddtServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture fichier ECU List.
        /// </summary>
        public static string INF_loadingEcuList {
            get {
                return ResourceManager.GetString("INF_loadingEcuList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération base de google sheet.
        /// </summary>
        public static string INF_loadingLabelBase {
            get {
                return ResourceManager.GetString("INF_loadingLabelBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture fichier labels.
        /// </summary>
        public static string mainTitleLoadLabelFile {
            get {
                return ResourceManager.GetString("mainTitleLoadLabelFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _A propos....
        /// </summary>
        public static string mniAbout {
            get {
                return ResourceManager.GetString("mniAbout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _A propos de base des labels.
        /// </summary>
        public static string mniAboutBaseLabels {
            get {
                return ResourceManager.GetString("mniAboutBaseLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _A propos de la liste des ECUs.
        /// </summary>
        public static string mniAboutEcuList {
            get {
                return ResourceManager.GetString("mniAboutEcuList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _A propos du fichier courant.
        /// </summary>
        public static string mniAboutLabelFile {
            get {
                return ResourceManager.GetString("mniAboutLabelFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _Fichier.
        /// </summary>
        public static string mniFile {
            get {
                return ResourceManager.GetString("mniFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _Ajouter un data link.
        /// </summary>
        public static string mnihdAdd {
            get {
                return ResourceManager.GetString("mnihdAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _Supprimer data link.
        /// </summary>
        public static string mnihdDel {
            get {
                return ResourceManager.GetString("mnihdDel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _Insèrer avant.
        /// </summary>
        public static string mnihdInsert {
            get {
                return ResourceManager.GetString("mnihdInsert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _Modifier data link.
        /// </summary>
        public static string mnihdUpdate {
            get {
                return ResourceManager.GetString("mnihdUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Charger _les labels déportés.
        /// </summary>
        public static string mniLoadBaseLabels {
            get {
                return ResourceManager.GetString("mniLoadBaseLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Charger _fichier cloche DDT.
        /// </summary>
        public static string mniLoadDdt {
            get {
                return ResourceManager.GetString("mniLoadDdt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _Charger fichier labels.
        /// </summary>
        public static string mniLoadLabel {
            get {
                return ResourceManager.GetString("mniLoadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à _Enregistrer fichier labels.
        /// </summary>
        public static string mniSave {
            get {
                return ResourceManager.GetString("mniSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enregistrer _sous.
        /// </summary>
        public static string mniSaveAs {
            get {
                return ResourceManager.GetString("mniSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier ECU List présent sur le serveur a été téléchargé le {0} à {1}.
        ///
        ///Voulez vous utiliser un fichier récupéré le {2} à {3}?.
        /// </summary>
        public static string msbMsgBaseEcuDownLoadTime {
            get {
                return ResourceManager.GetString("msbMsgBaseEcuDownLoadTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lecture serveur: veuillez vérifier la connexion internet.
        /// </summary>
        public static string msbMsgBaseLabelCheckNotConnected {
            get {
                return ResourceManager.GetString("msbMsgBaseLabelCheckNotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier des labels déportés a été téléchargé à la date du {0} à {1}.
        ///
        ///Souhaitez vous le recharger...?
        ///ou...
        ///Continuer avec les labels chargés le {2} à {3}&quot;.
        /// </summary>
        public static string msbMsgBaseLabelDownLoadTime {
            get {
                return ResourceManager.GetString("msbMsgBaseLabelDownLoadTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La liste des labels définis comme doublon : &lt;{0}&gt; est liste noire! Veuillez contacter le responsable du fichier labels déporté et demander la correction!.
        /// </summary>
        public static string msbMsgBaseLabelDuplicatedLabelsList {
            get {
                return ResourceManager.GetString("msbMsgBaseLabelDuplicatedLabelsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Base des labels conforme : Pas d&apos;erreur | ECU et Libellé.
        /// </summary>
        public static string msbMsgBaseLabelsNoProblem {
            get {
                return ResourceManager.GetString("msbMsgBaseLabelsNoProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture DDT correct!.
        /// </summary>
        public static string msbMsgDdtLoadOk {
            get {
                return ResourceManager.GetString("msbMsgDdtLoadOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DDT server:  variante {0} ,vehicle type {1} : absente ou invalide!.
        /// </summary>
        public static string msbMsgDdtNotFoundAuto {
            get {
                return ResourceManager.GetString("msbMsgDdtNotFoundAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La liste des ECU comporte des ECU qui sont définis comme doublon!&apos;[{0}]&apos;&apos;
        ///Veuillez contacter le responsable du fichier et demandé la correction!.
        /// </summary>
        public static string msbMsgDuplicateEcusList {
            get {
                return ResourceManager.GetString("msbMsgDuplicateEcusList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce fichier comporte des labels définis comme doublon!&apos;[{0}]&apos;&apos;
        ///Veuillez contacter le responsable du fichier et demandé la correction!.
        /// </summary>
        public static string msbMsgDuplicateLabelsList {
            get {
                return ResourceManager.GetString("msbMsgDuplicateLabelsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Export terminé.
        ///Fichier sortie : {0}.
        /// </summary>
        public static string msbMsgExportDone {
            get {
                return ResourceManager.GetString("msbMsgExportDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce fichier : {0} est déjà utilisé par un autre process!.
        /// </summary>
        public static string msbMsgFileIsUsed {
            get {
                return ResourceManager.GetString("msbMsgFileIsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous êtes sur le dernier libellé.
        /// </summary>
        public static string msbMsgInfBottomOfList {
            get {
                return ResourceManager.GetString("msbMsgInfBottomOfList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous êtes sur le premier libellé.
        /// </summary>
        public static string msbMsgInfTopOfList {
            get {
                return ResourceManager.GetString("msbMsgInfTopOfList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce fichier n&apos;est pas un fichier labels : GUID non trouvé!.
        /// </summary>
        public static string msbMsgInvalidLabelFile {
            get {
                return ResourceManager.GetString("msbMsgInvalidLabelFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier a été modifié: veuillez l&apos;enregistrer!.
        /// </summary>
        public static string msbMsgLabelFileModified {
            get {
                return ResourceManager.GetString("msbMsgLabelFileModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chargement des labels déportés réussi.
        /// </summary>
        public static string msbMsgLoadBaseLabelSuccessfull {
            get {
                return ResourceManager.GetString("msbMsgLoadBaseLabelSuccessfull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Label [{0}] sur {1} labels.
        /// </summary>
        public static string msbMsgNbLabel {
            get {
                return ResourceManager.GetString("msbMsgNbLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez charger un fichier labels.
        /// </summary>
        public static string msbMsgNoLabelFileLoaded {
            get {
                return ResourceManager.GetString("msbMsgNoLabelFileLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez charger un fichier labels.
        /// </summary>
        public static string msbMsgOpenFile {
            get {
                return ResourceManager.GetString("msbMsgOpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Voulez-vous vraiment quitter l&apos;application?.
        /// </summary>
        public static string msbMsgQuitWithoutSaving {
            get {
                return ResourceManager.GetString("msbMsgQuitWithoutSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez supprimer le data id {0} présent dans la base de labels pour {1}
        ///
        ///[{2}];(indice {3}1-N): {4} avant de l&apos;enregistrer!.
        /// </summary>
        public static string msbMsgRemoveDid {
            get {
                return ResourceManager.GetString("msbMsgRemoveDid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La fonctionnalité &apos;Action donnée&apos; ne peut gérer qu&apos;un data link. Veuillez garder seulement le data link parmi ceux présents dans la liste à 1 ligne maximum!.
        /// </summary>
        public static string msbMsgSeveralDataLinkToRemove {
            get {
                return ResourceManager.GetString("msbMsgSeveralDataLinkToRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Variante indiquée dans le ddt et non conforme avec le nom du fichier labels!.
        /// </summary>
        public static string msbMsgVariantNotMatch {
            get {
                return ResourceManager.GetString("msbMsgVariantNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La liste des ECU comporte des ECU qui ne sont pas défini à droite parmi la liste.&apos;[{0}]&apos;
        ///Veuillez contacter le responsable du fichier et demandé la correction!.
        /// </summary>
        public static string msbMsgWrongEcusList {
            get {
                return ResourceManager.GetString("msbMsgWrongEcusList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce fichier comporte des require required qui n&apos;est pas conforme à la liste officielle présente sur le serveur!&apos;[{0}]&apos;.
        ///Veuillez contacter le responsable du fichier et demandé la correction!.
        /// </summary>
        public static string msbMsgWrongLabelsList {
            get {
                return ResourceManager.GetString("msbMsgWrongLabelsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ECUs en anomalie.
        /// </summary>
        public static string msbTitEcuListErrors {
            get {
                return ResourceManager.GetString("msbTitEcuListErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Base des ECUs : ECUs hors norme.
        /// </summary>
        public static string msbTitEcuListWarnings {
            get {
                return ResourceManager.GetString("msbTitEcuListWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur....
        /// </summary>
        public static string msbTitError {
            get {
                return ResourceManager.GetString("msbTitError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information....
        /// </summary>
        public static string msbTitInfo {
            get {
                return ResourceManager.GetString("msbTitInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information sur le fichier....
        /// </summary>
        public static string msbTitLabelFileInfo {
            get {
                return ResourceManager.GetString("msbTitLabelFileInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention....
        /// </summary>
        public static string msbTitWarning {
            get {
                return ResourceManager.GetString("msbTitWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérification du fichier.
        /// </summary>
        public static string mwTitCheckingfile {
            get {
                return ResourceManager.GetString("mwTitCheckingfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier des labels déportés non encore chargé.
        /// </summary>
        public static string tbBaseLabelNotAvailable {
            get {
                return ResourceManager.GetString("tbBaseLabelNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le site central n&apos;est pas présent: Pas de condition de mise a jour!.
        /// </summary>
        public static string tbBaseLabelOffLine {
            get {
                return ResourceManager.GetString("tbBaseLabelOffLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier des labels déportés en on line.
        /// </summary>
        public static string tbBaseLabelOnLine {
            get {
                return ResourceManager.GetString("tbBaseLabelOnLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ecu en anomalie: LID ou Description!.
        /// </summary>
        public static string tbBaseLabelStateDuplicatedEcus {
            get {
                return ResourceManager.GetString("tbBaseLabelStateDuplicatedEcus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Labels en anomalie: Duplicated!.
        /// </summary>
        public static string tbBaseLabelStateDuplicatedLabels {
            get {
                return ResourceManager.GetString("tbBaseLabelStateDuplicatedLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas d&apos;erreur | ECU et Libellé OK.
        /// </summary>
        public static string tbBaseLabelStateNoError {
            get {
                return ResourceManager.GetString("tbBaseLabelStateNoError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le site central est hors ligne: envoyez le fichier labels en validation!.
        /// </summary>
        public static string tbBaseLabelStateOffLineError {
            get {
                return ResourceManager.GetString("tbBaseLabelStateOffLineError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier des labels déportés à une ou plusieurs erreurs!&apos;.
        /// </summary>
        public static string tbBaseLabelStateOnlineError {
            get {
                return ResourceManager.GetString("tbBaseLabelStateOnlineError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ecu en anomalie: ECU hors norme!.
        /// </summary>
        public static string tbBaseLabelStateWrongEcus {
            get {
                return ResourceManager.GetString("tbBaseLabelStateWrongEcus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Labels en anomboalie: Wrong label!.
        /// </summary>
        public static string tbBaseLabelStateWrongLabels {
            get {
                return ResourceManager.GetString("tbBaseLabelStateWrongLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier cloche DDT.
        /// </summary>
        public static string tbDdtFile {
            get {
                return ResourceManager.GetString("tbDdtFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations.
        /// </summary>
        public static string tbDdtFileContent {
            get {
                return ResourceManager.GetString("tbDdtFileContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ecu.
        /// </summary>
        public static string tbEcuName {
            get {
                return ResourceManager.GetString("tbEcuName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Description.
        /// </summary>
        public static string tbLabelDescription {
            get {
                return ResourceManager.GetString("tbLabelDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier labels.
        /// </summary>
        public static string tbLabelFile {
            get {
                return ResourceManager.GetString("tbLabelFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations.
        /// </summary>
        public static string tbLabelFileContent {
            get {
                return ResourceManager.GetString("tbLabelFileContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ID.
        /// </summary>
        public static string tbLabelListId {
            get {
                return ResourceManager.GetString("tbLabelListId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etat.
        /// </summary>
        public static string tbLabelListStatus {
            get {
                return ResourceManager.GetString("tbLabelListStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type.
        /// </summary>
        public static string tbLabelListType {
            get {
                return ResourceManager.GetString("tbLabelListType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Requirement.
        /// </summary>
        public static string tbLabelRequirement {
            get {
                return ResourceManager.GetString("tbLabelRequirement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Commentaires..
        /// </summary>
        public static string tbLabelRequirementComment {
            get {
                return ResourceManager.GetString("tbLabelRequirementComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Conformité.
        /// </summary>
        public static string tbLabelRequirementConformity {
            get {
                return ResourceManager.GetString("tbLabelRequirementConformity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Contraintes.
        /// </summary>
        public static string tbLabelRequirementConstraints {
            get {
                return ResourceManager.GetString("tbLabelRequirementConstraints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Groupe.
        /// </summary>
        public static string tbLabelRequirementGroup {
            get {
                return ResourceManager.GetString("tbLabelRequirementGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mandatory.
        /// </summary>
        public static string tbLabelRequirementMandatory {
            get {
                return ResourceManager.GetString("tbLabelRequirementMandatory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Requirement.
        /// </summary>
        public static string tbLabelRequirementName {
            get {
                return ResourceManager.GetString("tbLabelRequirementName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations.
        /// </summary>
        public static string tbLabelSelected {
            get {
                return ResourceManager.GetString("tbLabelSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Service.
        /// </summary>
        public static string tbLinkConfirmDataLinkAdd {
            get {
                return ResourceManager.GetString("tbLinkConfirmDataLinkAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations.
        /// </summary>
        public static string tbLinkConfirmDataLinkUpd {
            get {
                return ResourceManager.GetString("tbLinkConfirmDataLinkUpd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Champ DID présent plusieurs fois mais la même modalité de lecture est demandée (LID ou ByID)
        ///[{0}] DID values: {1}.
        /// </summary>
        public static string tbLinkConfirmDid {
            get {
                return ResourceManager.GetString("tbLinkConfirmDid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Conformité.
        /// </summary>
        public static string tbLinkConformity {
            get {
                return ResourceManager.GetString("tbLinkConformity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramètres de contraintes.
        /// </summary>
        public static string tbLinkConstraints {
            get {
                return ResourceManager.GetString("tbLinkConstraints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valeurs par défaut.
        /// </summary>
        public static string tbLinkDefaultValue {
            get {
                return ResourceManager.GetString("tbLinkDefaultValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valeurs forcé.
        /// </summary>
        public static string tbLinkForcedValue {
            get {
                return ResourceManager.GetString("tbLinkForcedValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Opérateurs de contrainte.
        /// </summary>
        public static string tbLinkOperator {
            get {
                return ResourceManager.GetString("tbLinkOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Label de référence.
        /// </summary>
        public static string tbLinkShortName {
            get {
                return ResourceManager.GetString("tbLinkShortName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture.
        /// </summary>
        public static string tbLinkSnRead {
            get {
                return ResourceManager.GetString("tbLinkSnRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ecriture.
        /// </summary>
        public static string tbLinkSnWrite {
            get {
                return ResourceManager.GetString("tbLinkSnWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à etat_labels_a_jour.json.
        /// </summary>
        public static string tbLocalBaseLabelFileName {
            get {
                return ResourceManager.GetString("tbLocalBaseLabelFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dernière date d&apos;actualisation du fichier.
        /// </summary>
        public static string tbLocalBaseLabelUpdateDate {
            get {
                return ResourceManager.GetString("tbLocalBaseLabelUpdateDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à site central absent  | labels sur site central non synchronisés avec les fichiers .ODX.
        /// </summary>
        public static string tbLocalBaseSyncNo {
            get {
                return ResourceManager.GetString("tbLocalBaseSyncNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à site central en ligne  | labels sur site central à jour.
        /// </summary>
        public static string tbLocalBaseSyncYes {
            get {
                return ResourceManager.GetString("tbLocalBaseSyncYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Data link sélectionné.
        /// </summary>
        public static string tbSelectedDataLink {
            get {
                return ResourceManager.GetString("tbSelectedDataLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etat data link sélectionné.
        /// </summary>
        public static string tbSelectedDataLinkStatus {
            get {
                return ResourceManager.GetString("tbSelectedDataLinkStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations ddt.
        /// </summary>
        public static string tbVariant {
            get {
                return ResourceManager.GetString("tbVariant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier de base de données de labels est entrain d&apos;être téléchargé.
        ///Veuillez ré-essayer dans quelques minutes!.
        /// </summary>
        public static string WAR_baseLabelLoadOffLine {
            get {
                return ResourceManager.GetString("WAR_baseLabelLoadOffLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier des labels déportés sur le site central est déjà en cours de vérification! ré-essayez plus tard pour valider la conformité!.
        /// </summary>
        public static string WAR_centralBaseLabelOffLine {
            get {
                return ResourceManager.GetString("WAR_centralBaseLabelOffLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le site Central et absent et la mis à jour des labels déportés echouée, les labels sont certainement désynchronisés avec les ECU data links!.
        /// </summary>
        public static string WAR_centralBaseLabelWasOffLine {
            get {
                return ResourceManager.GetString("WAR_centralBaseLabelWasOffLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des ECU dupliqués ont été détecté lors du diagnostic du fichier des ECUs!.
        /// </summary>
        public static string WAR_ecuDuplicated {
            get {
                return ResourceManager.GetString("WAR_ecuDuplicated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des labels dupliqués ont été détectés lors du diagnostic du fichier des labels!.
        /// </summary>
        public static string WAR_labelDuplicated {
            get {
                return ResourceManager.GetString("WAR_labelDuplicated", resourceCulture);
            }
        }
    }
}
