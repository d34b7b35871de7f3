// 全选框：勾选或清除本页表格中所有的 CheckBox1
function DoCheck(id) {
    var all = document.getElementById(id);
    var inputs = document.getElementsByTagName("input");
    for (var i = 0; i < inputs.length; i++) {
        if (inputs[i].type == "checkbox" && /CheckBox1$/.test(inputs[i].name))
            inputs[i].checked = all.checked;
    }
}

// 文本框的内容超过 max 个字符时截断
function MaxLengthCheck(id, max) {
    var box = document.getElementById(id);
    if (box.value.length > max)
        box.value = box.value.substring(0, max);
}
