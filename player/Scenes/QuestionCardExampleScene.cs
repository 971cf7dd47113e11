// The table forms example scene stand-in (QuestionCardExampleScene, the "questions" activity scene): the scene
// controller and the MonoMVC View with the table view builder and the message panel, the prototype factory with a
// table prototype (its "name" label and the "answer_first"/"answer_last" row markers) and a row prototype (its
// "name" and "text" labels and "image" button) for each table prototype id, and the next/previous buttons wired to the table
// controller as the scene would have them.
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.TableFromsExamples;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("QuestionCardExampleScene")]
        static void QuestionCardExampleScene()
        {
            Transform templates = Templates();
            var protos = new List<ProtoView>();
            foreach (int id in new[] { 19, 20, 21 })
            {
                ProtoView table = Build.Add<ProtoView>("Table" + id, templates);
                table.protoId = id;
                Build.Obj("name", table.transform, typeof(Text));
                Build.Obj("answer_first", table.transform).transform.localPosition = new Vector3(0, 100, 0);
                Build.Obj("answer_last", table.transform).transform.localPosition = new Vector3(0, -100, 0);
                ProtoView row = Build.Add<ProtoView>("Row" + id, templates);
                row.protoId = -id;
                Build.Obj("name", row.transform, typeof(Text));
                Build.Obj("text", row.transform, typeof(Text));
                Build.Obj("image", row.transform, typeof(Image), typeof(Button));
                protos.Add(table);
                protos.Add(row);
            }
            Transform canvas = Build.Obj("Canvas", null, typeof(Canvas)).transform;
            Add(typeof(ProtoViewFactory), Build.Obj("ProtoViewFactory", canvas), "protoObjectViews", protos);
            Transform view = Build.Obj("View", canvas, typeof(View)).transform;
            Build.Obj("SceneController", view, typeof(TableSceneController));
            TableController controller = Build.Add<TableViewBuilder>("TableViewBuilder", view).GetComponentInChildren<TableController>();
            Build.Add<Button>("Next", canvas).onClick.AddListener(controller.HandleButtonNextClick);
            Build.Add<Button>("Previous", canvas).onClick.AddListener(controller.HandleButtonPrevClick);
            Build.Obj("ShowMessagePanel", view, typeof(ShowMessagePanel));
        }
    }
}
